/*
 * Base for scene objects that, while enabled, register with SceneLayerManager and turn themselves
 * on when their depth is at least the current layer and off otherwise.
 */
using UnityEngine;

namespace Vellatix.Dirt {
	public abstract class SceneLayerComponent : MonoBehaviour {
		public int depth;

		#region Mono

		// -------------------- ON_ENABLE --------------------
		void OnEnable() {
			SceneLayerManager.AddComponent(this);
		}

		// -------------------- ON_DISABLE --------------------
		void OnDisable() {
			SceneLayerManager.RemoveComponent(this);
		}

		// -------------------- CHECK_LAYER --------------------
		public virtual void CheckLayer(int layer) {
			// Example: depth 3 is switched off at layer 5 and on at layer 3; subclasses may
			// override to choose differently.
			ChangeComponentActive(depth >= layer);
		}

		#endregion

		#region Utils

		// -------------------- CHANGE_COMPONENT_ACTIVE --------------------
		public abstract void ChangeComponentActive(bool active);

		#endregion
	}
}
