using UnityEngine;
using Vellatix;
public class OscilatorMove : MonoBehaviour {
	float x;
	[SerializeField]
	float _amplitude = 10f;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		x += _amplitude * Time.deltaTime;
		var pos = transform.position;
		pos.y = Mathf.Sin (x) + transform.position.y;
		transform.position = Vector3.Lerp (transform.position, pos, Time.deltaTime * 4f);
	}
}
