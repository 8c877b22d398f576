/*
 * Pushes each rigidbody that stays inside the trigger along the fan's forward direction with a
 * fixed acceleration every physics step, whatever its mass.
 */
using UnityEngine;

public class FanController : MonoBehaviour
{
	[SerializeField] private ConstantForce _force;
	[SerializeField] private float _forceAmount =20f;
	Color texColorUnderFan = Color.gray;

	// Use this for initialization
	void Start ()
	{
	
	}

	void OnTriggerStay(Collider col)
	{
		Rigidbody physics =col.gameObject.GetComponent<Rigidbody>();
		if(physics!=null)physics.AddForce(transform.forward*_forceAmount,ForceMode.Acceleration);

	}
}
