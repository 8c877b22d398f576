/*
 * Gates another action behind a bool property. It can start only when the property reads true and
 * the target can start. canRestart, executing and starting all forward to the target, and Init
 * prepares the property before it is read.
 */
using UnityEngine;

namespace Vellatix.Dirt.Actions
{
	public class AppActionWithBoolProperty : AppAction
	{
		[PropertyDelegateSettings(typeof(object), typeof(bool))]
		public PropertyDelegate property;

		public AppAction targetAction;

		protected override void Init()
		{
			property.Initialize<bool>();
		}

		public bool propertyValue
		{
			get
			{
				return property.Get<bool>();
			}
		}

		public override bool canStart
		{
			get
			{
				return propertyValue && this.targetAction.canStart;
			}
		}

		public override bool canRestart
		{
			get
			{
				return this.targetAction.canRestart;
			}
		}

		public override bool executing
		{
			get
			{
				return this.targetAction.executing;
			}
		}

		protected override void OnStartAction()
		{
			this.targetAction.StartAction();
		}
	}
}
