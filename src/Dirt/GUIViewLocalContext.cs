/*
 * View that creates a local context from its target prefab when first shown and keeps it for later
 * shows. Parameters may come before or after creation: they are stored, and also forwarded to the
 * instance once it exists. Every show resends the stored parameters and shows the context; hiding
 * hides it.
 */
using Vellatix.Dirt;


using UnityEngine;

namespace Vellatix.Dirt {
	public class GUIViewLocalContext : GUIView {
		[NotNullField]
		public GUILocalContextInfo target;

		GUILocalContext _instance;
		object[] _contextArgs;

		public GUILocalContext instance {
			get { return _instance; }
		}

		protected override void OnShow() {
			if (_instance == null) {
				// The context is built only on the first show and reused afterwards, so OnHide
				// assumes a show has already happened.
				_instance = target.InstantiatePrefab<GUILocalContext>(transform);
				
				InitContext(_instance);
				
				// The parent is assigned after setup, so its refresh runs on a context that is
				// already positioned and initialized.
				_instance.parent = parent;
			}
			
			_instance.SetViewsParams(_contextArgs);
			_instance.Show();
		}

		protected override void OnHide() {
			_instance.Hide();
		}

		public void SetContextParams(object[] args) {
			// Stored so an instance created later receives these arguments on its first show.
			_contextArgs = args;

			if (_instance != null) {
				_instance.SetViewsParams(_contextArgs);
			}
		}

		void InitContext(GUILocalContext context) {
			// Matches this view's transform, and this view's layer if it differs, so the context
			// renders with it.
			context.transform.ResetPRS(transform);

			if (context.gameObject.layer != gameObject.layer) {
				context.gameObject.SetChildrenLayer(gameObject.layer);
			}
			
			// Inactive children are included, so every LocalContextComponent is notified of
			// creation.
			context.GetComponentsInChildren<LocalContextComponent>(true).ForEach(c => c.OnCreated());
		}
	}
}
