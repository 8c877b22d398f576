/*
 * Reports the app's startup progress from AppEnterPoint as a 0–1 fraction and as a rounded
 * percent, for example 0.456 becomes 46.
 */
using UnityEngine;
using Vellatix;

namespace Vellatix.Dirt.Views {
public class GUIViewAppInit : GUIView
{
	public float initProgress {
		get {
			return AppEnterPoint.initProgress;
		}
	}
	
	public int initPercent {
		get {
			return Mathf.RoundToInt(initProgress * 100f);
		}
	}
}
}
