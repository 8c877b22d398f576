/*
 * Base for places in the hangar the camera can move to. Each finds its parent HangarMenu on Awake
 * and hands itself to the menu's camera, which calls Select back to raise selected.
 */
using System;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class HangarPoint : MonoBehaviour
	{
		public event Action selected;

		public Transform cameraPoint;
		public Transform menuPoint;
		public Transform focusPoint;
		public bool setCameraImmediately;
		public float customCameraFOV;

		protected HangarMenu menu;

		void Awake()
		{
			menu = GetComponentInParent<HangarMenu>();
			Init();
		}

		protected virtual void Init()
		{

		}

		public void UseCameraPoint()
		{
			if (cameraPoint != null)
			{
				var hangarCamera = menu.camera;
				// Snaps instead of easing only when moving between two non-root points.
				var immediate = hangarCamera.rootPoint != this && hangarCamera.currentPoint != hangarCamera.rootPoint;
				hangarCamera.SetCameraPoint(this, immediate);
			}
		}

		public void Select()
		{
			CommonUtils.SafeInvoke (selected);
		}
	}
}
