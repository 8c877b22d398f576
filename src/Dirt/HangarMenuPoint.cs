/*
 * Hangar point tied to a GUI frame. When that frame is about to show, it moves the camera to this
 * point unless customCamera is set, then raises pointShowed.
 */
using System;

namespace Vellatix.Dirt
{
	public class HangarMenuPoint : HangarPoint
	{
		public event Action pointShowed;

		public GUIFrameInfo frameInfo;
		public bool customCamera;

		public GUIFrameMenuElementInfo menuElementInfo { get { return _menuElementInfo; } }
		GUIFrameMenuElementInfo _menuElementInfo;

		protected override void Init ()
		{
			if (frameInfo != null)
			{
				// Resolved once from Awake through Init; it stays null when frameInfo is unset or
				// no element matches.
				_menuElementInfo = DB.GetItems<GUIFrameMenuElementInfo>().FirstOrDefault(e => e.frameInfo == frameInfo);
			}
		}

		void OnEnable()
		{
			GUIModule<GUIFrameInfo>.beforeShow += OnBeforeShow;
		}

		void OnDisable()
		{
			GUIModule<GUIFrameInfo>.beforeShow -= OnBeforeShow;
		}

		void OnBeforeShow (GUIFrameInfo frameInfo)
		{
			if (frameInfo == this.frameInfo)
			{
				if (!customCamera)
					UseCameraPoint();
				CommonUtils.SafeInvoke(pointShowed);
			}
		}

		public void UseCameraFocus()
		{
			menu.camera.FocusOnPoint (this);
		}
	}
}
