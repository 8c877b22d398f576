/*
 * Records a game counter's value just before each ride starts. When run, it starts the target
 * action and waits for it only if the counter has risen since then.
 */
using System.Collections;

namespace Vellatix.Dirt.Actions
{
	public class RideActionCheckLevel : AppActionCoroutine
	{
		public	AppAction	targetAction;
		public	GameCounterInfo	counterInfo;

		int	_currentLevel;


		void OnEnable()
		{
			Ride.ridePreStart += OnRideStart;
		}
		void OnDisable()
		{
			Ride.ridePreStart -= OnRideStart;
		}

		void OnRideStart()
		{
			_currentLevel = GameCountersUtils.GetCount(counterInfo);
		}

		protected override IEnumerator C_Action()
		{
			if (GameCountersUtils.GetCount(counterInfo) > _currentLevel)
			{
				targetAction.StartAction();
				while (targetAction.executing)
					yield return 0;
			}
		}
	}
}
