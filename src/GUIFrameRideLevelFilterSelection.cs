/*
 * Start and Update have empty bodies, so the component does no work.
 */
using UnityEngine;

public class GUIFrameRideLevelFilterSelection : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
