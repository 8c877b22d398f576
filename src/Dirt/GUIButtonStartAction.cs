/*
 * Starts the target app action on click, passing its properties' current values as parameters in
 * order.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUIButtonStartAction : MonoBehaviour
	{
		[NotNullField]
		public AppActionInfo target;

		public bool silent;

		public PropertyDelegate[] propeties;

		private void Awake()
		{
			// A null array becomes empty so StartAction can always project it; each property is
			// initialized once here.
			propeties = propeties ?? new PropertyDelegate[0];
			propeties.ForEach(p => p.Initialize<object>());
		}

		private void OnClick()
		{
			StartAction();
		}

		public void StartAction()
		{
			var actions = AppModules.GetInstance<AppActions>();
			var pars = (propeties.Select(p => p.Get<object>()).ToArray());
			actions.StartAction(target, silent, pars);
		}
	}
}
