/*
 * Popup-style effects that run outside the normal show and hide cycle. The module creates a form,
 * passes it the show arguments, shows its views and waits for its effects. Closing the form goes
 * through the module, which hides views and effects at once and destroys the instance.
 */
using UnityEngine;

namespace Vellatix.Dirt {
	public class GUIIndependentEffect : GUIForm<GUIIndependentEffectInfo> {
		/// <summary>
		/// The options are ignored; closing always hides at once and destroys the form.
		/// </summary>
		public override void CloseWithOptions(ShowOptions options) {
			GUIIndependentEffects.instance.Hide(this);
		}
	}

	[DBPrefab(typeof(GUIIndependentEffect))]
	public class GUIIndependentEffectInfo : GUIFormInfo {
	}
	
	public class GUIIndependentEffects : GUIModule<GUIIndependentEffectInfo> {
		public static new GUIIndependentEffects instance {
			get { return GUIModule<GUIIndependentEffectInfo>.instance as GUIIndependentEffects; }
		}

		/// <summary>
		/// Views and effects are hidden before the instance is destroyed.
		/// </summary>
		public void Hide(GUIIndependentEffect form) {
			form.HideViews();
			form.HideEffectsImmediate();
			DestroyInstance(form);
		}

		protected override Coroutine StartShow(ShowData data) {
			return MonoBehaviourUtils.StartCoroutine(this, C_Show, data);
		}

		System.Collections.IEnumerator C_Show(ShowData data) {
			var info = data.item;
			var args = data.args;
			// A new form is created on every show, so repeated shows stack separate instances.
			var form = CreateInstance<GUIIndependentEffect>(info);

			form.SetViewsParams(args);
			form.ShowViews();

			yield return form.ShowEffects();
		}

		/// <summary>
		/// Hiding through show data is not supported; it logs a warning and returns no coroutine.
		/// </summary>
		protected override Coroutine StartHide(ShowData data) {
			UnityEngine.Debug.LogWarning("Doesn't support method");

			return null;
		}
	}
}
