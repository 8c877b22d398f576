/*
 * Starts in parallel each listed action whose bool property, after the optional inversion, is
 * true, then waits until all of them finish. Init prepares every property once, and each run
 * rebuilds the list of started actions.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Vellatix.Dirt.Actions
{
	public class AppActionTable : AppActionCoroutine
	{
		[Serializable]
		public class AppActionElement
		{
			public bool inverse;

			[PropertyDelegateSettings(typeof(object), typeof(bool))]
			public PropertyDelegate property;

			public AppAction action;

			public bool active
			{
				get
				{
					// XOR with inverse flips the value: a true property with inverse set gives
					// false.
					return this.property.Get<bool>() ^ this.inverse;
				}
			}
		}

		public AppActionTable.AppActionElement[] elements;

		private List<AppAction> _executedActions = new List<AppAction>();

		protected override void Init()
		{
			this.elements.ForEach(e => e.property.Initialize<bool>());
		}

		protected override IEnumerator C_Action()
		{
			// The list is cleared so that actions started in an earlier run are not waited on
			// again.
			this._executedActions.Clear();
			AppActionTable.AppActionElement[] array = this.elements;
			for (int i = 0; i < array.Length; i++)
			{
				AppActionTable.AppActionElement appActionElement = array[i];
				if (appActionElement.active)
				{
					this._executedActions.Add(appActionElement.action);
					appActionElement.action.StartAction();
				}
			}
			// Only actions started in this run are waited on; inactive elements never hold the
			// table up.
			using (IEnumerator<AppAction> enumerator = this._executedActions.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					AppAction action = enumerator.Current;
					while (action.executing)
						yield return 0;
				}
			}
		}
	}
}
