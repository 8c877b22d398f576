/*
 * Each physics step sets the rigidbody's velocity to a fixed forward speed. Once the object has
 * moved more than the set distance along local x from its start, it snaps back, so the motion
 * repeats.
 */
using UnityEngine;

public class SpeedUp : MonoBehaviour
{
	private Transform _transform;
	private Vector3 _basePosition;
	private Rigidbody _rigidbody;

	[SerializeField] private float _speed = 10;
	[SerializeField] private float _distance = 0.5f;

	// Use this for initialization
	void Start ()
	{
		_rigidbody = GetComponent<Rigidbody>();
		_transform = transform;
		_basePosition = _transform.localPosition;
	}
	
	void FixedUpdate ()
	{
		// Only the x axis is checked, so drift along local y or z never triggers a reset.
		if (Mathf.Abs(_transform.localPosition.x - _basePosition.x) > _distance)
		{
			_transform.localPosition = _basePosition;
		}
		_rigidbody.velocity = _transform.forward * _speed;
	}

	void OnCollisionEnter(Collision coll)
	{
	}
}
