/*
 * A composite camera mode that forwards UpdateCamera to a child mode chosen by bike part type.
 * While no current mode is set, it leaves the camera's targets untouched.
 */
using System;
using System.Linq;
using UnityEngine;

namespace Vellatix.Dirt
{
    public class CameraModeBikePart : CameraMode
    {
		#region Implementation

		[Serializable]
		public class PartTypePoint
		{
			[NotNullField]
			public BikePartType partType;

			[NotNullField]
			public CameraMode cameraMode;
		}

        public PartTypePoint[] points;

        public CameraMode currentMode;

        public override void UpdateCamera(SmoothCamera camera)
        {
            if(currentMode != null)
            {
                currentMode.UpdateCamera(camera);
            }
        }

        public void SetCurrentPartType(BikePartType partType)
        {
            // Only the first point whose partType matches is used; later points with the same part
            // type are ignored.
            currentMode = points
				.FirstOrDefault( p => p.partType == partType )
				.SafeGet( p => p.cameraMode );
        }

        public void ClearCurrentPoint()
        {
            currentMode = null;
        }

		[ContextMenu( "Find point" )]
		public void FindPoints ()
		{
			var children = GetComponentsInChildren<CameraMode>();

			// Editor helper that builds one point per database part type. Each point gets the
			// first CameraMode in this hierarchy whose name passes ContainsMask with the part's
			// name.
			points = DB.GetItems<BikePartType>().SelectArray( i => new PartTypePoint
				{
					partType = i,
					cameraMode = children.FirstOrDefault( m => m.name.ContainsMask( i.name ) )
				} );
		}

		#endregion
    }
}
