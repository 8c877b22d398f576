/*
 * Drives a motorbike Rigidbody from four inputs: throttle, brake, tilt and jump. Throttle and
 * brake are clamped to 0..1, scaled by _motoPower or _motoBrake, and split between the two
 * MotoWheelCustom wheels by per-wheel factors. Tilt is stored clamped to -1..1 and applied as
 * torque in every FixedUpdate. Jump runs a coroutine guarded by _isJumping. Update reads arrow
 * keys and space as debug input, and OnGUI prints the current speed.
 */
using System.Collections;
using UnityEngine;

namespace Vellatix.MotoPhysics
{
	[RequireComponent(typeof(Rigidbody))]
	public class MotoDynamicsCustom : MonoBehaviour
	{

		#region Inspector

		[SerializeField]
		private Rigidbody _riderBody;
		[SerializeField]
		private MotoWheelCustom _rearWheel;

		[SerializeField]
		private MotoWheelCustom _frontWheel;

		[SerializeField, Range(0f, 1f)]
		private float _rearWheelDrive = 1f;
		[SerializeField, Range(0f, 1f)]
		private float _frontWheelDrive;

		[SerializeField]
		private Transform _centerOfMass;
		[SerializeField]
		private float _motoPower = 555f;
		[SerializeField]
		private float _motoBrake = 88f;

		[SerializeField, Range(0f, 1f)]
		private float _rearWheelBrake = 1f;
		[SerializeField, Range(0f, 1f)]
		private float _frontWheelBrake = 1f;

		[SerializeField]
		private float _motoTilt = 170f;
		[SerializeField]
		private float _motoJump = 7f;

		[SerializeField]
		private float _dragInitial = 5f;

		[SerializeField, Range(0f, 1f)]
		private float _slideInitial;

		#endregion

		#region Private fields

		private Rigidbody _rigidbody;
		private float _tilt;
		private bool _isJumping;

		private bool _debugKeyboardInput;
		private float _debugInputTime;

		#endregion

		private void Awake()
		{
			_rigidbody = GetComponent<Rigidbody>();
			// Rigidbody.centerOfMass is in local space, so the marker's world position is
			// converted before it is assigned.
			_rigidbody.centerOfMass = transform.InverseTransformPoint(_centerOfMass.position);

			_rearWheel.UpdateDrag(_dragInitial);
			_frontWheel.UpdateDrag(_dragInitial);

			_rearWheel.UpdateSlide(_slideInitial);
			_frontWheel.UpdateSlide(_slideInitial);

		}

		private void FixedUpdate()
		{
			// The torque is about the world X axis; full tilt with the default 170 adds a torque
			// of 170 on each physics step.
			_rigidbody.AddTorque(new Vector3(_tilt * _motoTilt, 0, 0));
		}

		/// <summary>
		/// Pushes the rider body down for about 0.1 s of fixed steps (five steps at 0.02 s), then
		/// gives the rider an upward impulse of half _motoJump and the bike one of full _motoJump,
		/// both at the center of mass, and then blocks further jumps for one more second.
		/// </summary>
		private IEnumerator C_Jump()
		{
			if (_isJumping)
			{
				yield break;
			}

			_isJumping = true;

			float time = 0;
			// The loop stops early if the rider body has been destroyed, which Unity's object
			// check reports as false.
			while (time < 0.1f && _riderBody)
			{
				_riderBody.AddForce(-Vector3.up * 60f, ForceMode.Acceleration);
				time += Time.fixedDeltaTime;
				yield return new WaitForFixedUpdate();
			}

			yield return new WaitForSeconds(0.01f);
			if (_riderBody)
			{
				_riderBody.AddForceAtPosition(Vector3.up * _motoJump * 0.5f, _centerOfMass.position, ForceMode.Impulse);
			}
			yield return new WaitForSeconds(0.01f);
			_rigidbody.AddForceAtPosition(Vector3.up * _motoJump, _centerOfMass.position, ForceMode.Impulse);

			yield return new WaitForSeconds(1f);
			_isJumping = false;
		}

		public void UpdateThrottle(float throttle)
		{
			// A throttle of 1.5 clamps to 1; with the defaults the rear wheel gets 555 and the
			// front wheel gets 555 * 0 = 0.
			_rearWheel.UpdatePower(Mathf.Clamp01(throttle) * _motoPower * _rearWheelDrive);
			_frontWheel.UpdatePower(Mathf.Clamp01(throttle) * _motoPower * _frontWheelDrive);
		}

		public void UpdateBrake(float brake)
		{
			_rearWheel.UpdateBrake(Mathf.Clamp01(brake) * _motoBrake * _rearWheelBrake);
			_frontWheel.UpdateBrake(Mathf.Clamp01(brake) * _motoBrake * _frontWheelBrake);
		}

		public void UpdateTilt(float tilt)
		{
			_tilt = Mathf.Clamp(tilt, -1, 1);
		}

		public void Jump()
		{
			// C_Jump checks the flag again, so this check only avoids starting a coroutine that
			// would exit at once.
			if (!_isJumping)
			{
				StartCoroutine(C_Jump());
			}
		}

		void Update()
		{

			// debug purpose only input
			if (
				Input.anyKeyDown
				&& !Input.GetKeyDown(KeyCode.Mouse0)
				&& !Input.GetKeyDown(KeyCode.Mouse1)
				&& !Input.GetKeyDown(KeyCode.Mouse2)
				&& !Input.GetKeyDown(KeyCode.Mouse3)
				)
			{
				_debugKeyboardInput = true;
				_debugInputTime = Time.time;
			}
			else if (Time.time - _debugInputTime > 3f)
			{
				_debugKeyboardInput = false;
			}

			if (!_debugKeyboardInput)
			{
				return;
			}

			UpdateThrottle(Input.GetKey(KeyCode.UpArrow) ? 1 : 0);
			UpdateBrake(Input.GetKey(KeyCode.DownArrow) ? 1 : 0);
			// Holding Left and Right together sums to 0, so there is no tilt.
			UpdateTilt((Input.GetKey(KeyCode.LeftArrow) ? -1 : 0) + (Input.GetKey(KeyCode.RightArrow) ? 1 : 0));
			if (Input.GetKey(KeyCode.Space))
			{
				Jump();
			}
		}

		protected void OnGUI()
		{
			GUIStyle style = new GUIStyle();
			style.fontSize = 44;
			style.fontStyle = FontStyle.Bold;
			style.normal.textColor = Color.red;
			// Shows the Rigidbody's speed in world units per second as a large red label at the
			// top left.
			GUI.Label(new Rect(10, 10, 150, 100), _rigidbody.velocity.magnitude.ToString(), style);
		}

	}
}
