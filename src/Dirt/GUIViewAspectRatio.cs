/*
 * Compares the screen's width-to-height ratio with limits from the build info, and refreshes the
 * view on every screen resize.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUIViewAspectRatio : GUIView
	{
		public float currentAspectRatio { get { return (float)Screen.width / Screen.height; } }

		public BuildInfo buildInfo { get { return App.instance.buildInfo; } }

		public float minAspectRatio { get { return buildInfo.minAspectRatio; } }
		public float maxAspectRatio { get { return buildInfo.maxAspectRatio; } }
		/// <summary>
		/// A limit of zero or below turns that side off. For example, 1280x720 gives about 1.78,
		/// which with a maximum of 1.7 sets shouldDecrease.
		/// </summary>
		public bool shouldIncrease { get { return minAspectRatio > 0 && currentAspectRatio < minAspectRatio; } }
		public bool shouldDecrease { get { return maxAspectRatio > 0 && currentAspectRatio > maxAspectRatio; } }

		public bool shouldResize { get { return shouldIncrease || shouldDecrease; } }

		void OnEnable()
		{
			UICamera.onScreenResize += OnBehaviourUpdated;
		}

		void OnDisable()
		{
			UICamera.onScreenResize -= OnBehaviourUpdated;
		}
	}
}
