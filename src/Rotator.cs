using UnityEngine;
using Vellatix;

public class Rotator : MonoBehaviour {
	float ang;

	[SerializeField]
	private float rotSpeed = 3f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		ang = rotSpeed * Time.deltaTime;
		transform.Rotate(0, ang, 0);
	}
}
