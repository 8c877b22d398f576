/*
 * Applies the configured frame-rate cap once, when the component starts.
 */
using UnityEngine;
using Vellatix;

namespace Vellatix.Dirt {

public class AppTargetFrameRate : MonoBehaviour {

	public int targetFPS = 30;

	void Start()
	{
		Application.targetFrameRate = targetFPS;
		Debug.Log("Set app target fps: "+targetFPS);
	}

}

}
