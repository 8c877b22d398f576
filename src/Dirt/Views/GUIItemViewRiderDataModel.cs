/*
 * Shows a live rider model for the view's RiderData. CheckModel rebuilds only when the item
 * differs from the last one built. RecreateModel clones the rider's customization prefab at point,
 * initializes and reconstructs it, and applies point's layer to it.
 */
using UnityEngine;

namespace Vellatix.Dirt.Views
{
	public class GUIItemViewRiderDataModel : GUIItemView
	{
		public RiderData riderData { get { return GetItem<RiderData>(); } }
		public override bool sourceEnabled { get { return true; } }

		//
		//	Data
		//

		private RiderData _currentData;
		private GameObject _currentModel;
		public Transform point;

		//
		//	Methods
		//

		public void CheckModel()
		{
			if (_currentData != riderData)
			{
				_currentData = riderData;
				RecreateModel();
			}
		}

		public void RecreateModel()
		{
			ClearModel();
			if (riderData != null)
			{
				var prefab = DBUtils.LoadComponent<Rider>(riderData.riderInfo, "Customization");
				var rider = ObjectUtils.Clone(prefab);
				TransformUtils.ResetPRS(rider.transform, point);
				rider.Init(riderData);
				rider.Reconstruct();
				GameObjectUtils.SetChildrenLayer(rider.gameObject, point.gameObject.layer, false);
				_currentModel = rider.gameObject;
				// ClearModel resets _currentData to null, so it is set again here; otherwise the
				// next CheckModel would rebuild the same rider.
				_currentData = riderData;
			}
		}

		public void ClearModel()
		{
			if (_currentModel != null)
			{
				ObjectUtils.DestroySelf(_currentModel);
			}
			_currentData = null;
		}
	}
}
