/*
 * Starts the first configured action whose type matches the current ride's level info. It falls
 * back to the default action when nothing matches or no ride exists, and reports executing while
 * any of these actions runs.
 */
using System;

namespace Vellatix.Dirt
{
	public class RideActionByLevelType : AppAction
	{
		[Serializable]
		public class RideTypeAction
		{
			public AppAction	action;

			[SerializedType(typeof(IPlayableInfo))]
			public string		typeName;
		}

		public RideTypeAction[]	actionsData;
		public AppAction	defaultAction;


		public override bool executing
		{
			get
			{
				return	actionsData.Any(a => a.action.executing) ||
						(defaultAction != null && defaultAction.executing);
			}
		}

		protected override void OnStartAction()
		{
			Ride ride = Ride.instance;
			if (ride == null)
			{
				InvokeDefaultAction();
				return;
			}

			IPlayableInfo levelInfo = ride.levelInfo;
			// Entries are tried in array order, so the first match wins and later matches are
			// skipped.
			foreach (var typeAction in actionsData)
			{
				Type type = typeAction.typeName.DeserializeType();
				if (levelInfo.GetType().CanConvert(type))
				{
					typeAction.action.StartAction();
					return;
				}
			}

			InvokeDefaultAction();
		}

		void InvokeDefaultAction()
		{
			this.Log("Invoke default action");

			if (defaultAction != null)
				defaultAction.StartAction();
		}
	}
}
