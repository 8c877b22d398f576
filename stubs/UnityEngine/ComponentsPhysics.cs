// Stand-in for the Unity engine (UnityEngine.Rigidbody, colliders, joints, ConstantForce, Collision, ContactPoint):
// plain data holders; forces change the body's velocities simply, nothing is simulated.
using System;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public float maxAngularVelocity { get; set; } = 7f;
		public bool isKinematic { get; set; }
		public Vector3 centerOfMass { get; set; }
		public Vector3 inertiaTensor { get; set; } = Vector3.one;
		public RigidbodyInterpolation interpolation { get; set; }
		public RigidbodyConstraints constraints { get; set; }
		public Vector3 position { get => transform.position; set => transform.position = value; }
		public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
		bool _sleeping;

		/// <summary>
		/// In this stub both methods set the transform at once, unlike Unity, which moves the body
		/// during the next physics step.
		/// </summary>
		public void MovePosition(Vector3 position) { transform.position = position; }
		public void MoveRotation(Quaternion rot) { transform.rotation = rot; }
		public void Sleep() { _sleeping = true; }

		static Vector3 Change(Vector3 v, float m, ForceMode mode)
		{
			switch (mode)
			{
				case ForceMode.Force: return v * Time.fixedDeltaTime / m;
				case ForceMode.Acceleration: return v * Time.fixedDeltaTime;
				case ForceMode.Impulse: return v / m;
				default: return v;
			}
		}
		/// <summary>
		/// In this stub the velocity changes at once, unlike Unity, which applies forces in the
		/// next physics step. Example: in Force mode, with mass 2 and a fixedDeltaTime of 0.02, a
		/// force of (10,0,0) adds (0.1,0,0).
		/// </summary>
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { if (!isKinematic) velocity += Change(force, Math.Max(mass, 1E-07f), mode); }
		public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) => AddForce(new Vector3(x, y, z), mode);
		public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) => AddForce(transform.TransformDirection(force), mode);
		/// <summary>
		/// In this stub the torque is divided by mass, and the inertia tensor is not used, unlike
		/// Unity.
		/// </summary>
		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { if (!isKinematic) angularVelocity += Change(torque, Math.Max(mass, 1E-07f), mode); }
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
		{
			AddForce(force, mode);
			AddTorque(Vector3.Cross(position - transform.TransformPoint(centerOfMass), force), mode);
		}
		public Vector3 GetPointVelocity(Vector3 worldPoint) => velocity + Vector3.Cross(angularVelocity, worldPoint - transform.TransformPoint(centerOfMass));
	}

	public class Collider : Component
	{
		bool _enabled = true;
		public bool enabled { get => _enabled; set => _enabled = value; }
		public bool isTrigger { get; set; }
		public PhysicMaterial material { get; set; }
		public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		public override Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale));
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public int direction { get; set; } = 1;
	}

	public class WheelCollider : Collider
	{
		public float radius { get; set; } = 0.5f;
		public float motorTorque { get; set; }
		public float brakeTorque { get; set; }
		public float rpm { get; set; }
		/// <summary>
		/// This is always false in this stub, unlike Unity; rpm is only what was last assigned, and
		/// the torques are stored but nothing acts on them.
		/// </summary>
		public bool isGrounded => false;

		public void GetWorldPose(out Vector3 pos, out Quaternion quat) { pos = transform.position; quat = transform.rotation; }
	}

	public struct JointMotor
	{
		public float targetVelocity { get; set; }
		public float force { get; set; }
		public bool freeSpin { get; set; }
	}

	[Serializable]
	public struct JointDrive
	{
		public float positionSpring { get; set; }
	}

	public class Joint : Component
	{
		public Rigidbody connectedBody { get; set; }
		public Vector3 anchor { get; set; }
		public Vector3 connectedAnchor { get; set; }
		public bool autoConfigureConnectedAnchor { get; set; } = true;
	}

	public class HingeJoint : Joint
	{
		public JointMotor motor { get; set; }
		public bool useMotor { get; set; }
	}

	public class CharacterJoint : Joint { }

	public class ConfigurableJoint : Joint
	{
		public Vector3 targetPosition { get; set; }
		public JointDrive yDrive { get; set; }
		public JointDrive angularXDrive { get; set; }
	}

	public class ConstantForce : Behaviour
	{
		public Vector3 force { get; set; }
	}

	public class PhysicMaterial : Object
	{
	}

	public struct ContactPoint
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
	}

	public class Collision
	{
		public Vector3 relativeVelocity { get; set; }
		public Vector3 impulse { get; set; }
		public Collider collider { get; set; }
		public ContactPoint[] contacts { get; set; } = new ContactPoint[0];
		public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
		public Transform transform => collider != null ? collider.transform : null;
		public GameObject gameObject => collider != null ? collider.gameObject : null;
	}
}
