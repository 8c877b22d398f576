/*
 * Keeps this object at the offset from _transformToFollow that it had in Awake, reapplying it
 * every frame without following rotation.
 */
using UnityEngine;

public class HardFollow : MonoBehaviour
{
	[SerializeField]
	private Transform _transformToFollow;

	private Vector3 _shit;
	// Use this for initialization
	void Awake ()
	{
		_shit = transform.position - _transformToFollow.position;
	}


	void Update ()
	{
		transform.position = _transformToFollow.position + _shit;
	}
}
