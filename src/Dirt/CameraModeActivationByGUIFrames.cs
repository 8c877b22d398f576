/*
 * Activates the camera mode whenever a GUI frame in the frames list is about to be shown. It
 * subscribes to the static beforeShow event only while this component is enabled.
 */
using System;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class CameraModeActivationByGUIFrames : CameraModeActivation
	{
		#region Parameters

		[NotNullField]
		public GUIFrameInfo[] frames;

		#endregion

		void OnEnable ()
		{
			GUIModule<GUIFrameInfo>.beforeShow += OnBeforeShow;
		}

		void OnDisable ()
		{
			GUIModule<GUIFrameInfo>.beforeShow -= OnBeforeShow;
		}

		void OnBeforeShow (GUIFrameInfo frameInfo)
		{
			if( frames.Contains( frameInfo ) )
			{
				Activate();
			}
		}
	}
}
