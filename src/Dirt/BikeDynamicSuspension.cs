/*
 * Turns the suspension stat into a joint spring. CalculateStats reads the stat value, and
 * ReleaseStats writes it to the front's linear Y drive at 75% or the rear's angular X drive at
 * 50%. Drives are structs, so each is copied, edited and assigned back.
 */
using UnityEngine;
using Vellatix.Dirt;

namespace Vellatix.Dirt
{
	[RequireComponent(typeof(ConfigurableJoint))]
	public class BikeDynamicSuspension : MonoBehaviour, IBikeDynamicStat
	{
		public SuspensionType suspensionType;
		
		[Header("Attrbute references")]		
		public StatInfo suspensionAttribute;
		
		[Header("Current attributes")]
		public float suspensionValue;
		
		private ConfigurableJoint _joint;
		
		void Awake()
		{
			_joint = GetComponent<ConfigurableJoint>();
		}
		
		public void CalculateStats(BikeData bikeData)
		{
			suspensionValue = BikeUtils.GetStatValue(suspensionAttribute, bikeData);
		}
		
		public void ReleaseStats()
		{
			switch(suspensionType)
			{
			case SuspensionType.Front:
				
				var yDrive = _joint.yDrive;
				// Example: a value of 200 gives a front spring of 150, while the rear would get
				// 100.
				yDrive.positionSpring = suspensionValue * 0.75f;
				_joint.yDrive = yDrive;
				
				break;
				
			case SuspensionType.Rear:
				
				var angularXDrive = _joint.angularXDrive;
				angularXDrive.positionSpring = suspensionValue * 0.5f;
				_joint.angularXDrive = angularXDrive;
				
				break;
			}
		}
	
		public enum SuspensionType
		{
			Rear,
			Front,
		}
	}
}
