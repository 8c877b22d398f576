/*
 * Registers a SceneRenderSettings asset with RenderSettingsManager at a chosen depth, on demand
 * through Load and Unload, or automatically on enable and disable when autoLoad is set.
 */
using UnityEngine;

namespace Vellatix.Dirt {
    public class RenderSettingsLoader : MonoBehaviour {

        public bool autoLoad;
        public SceneRenderSettings settings;

        public int depth;

        public void Load() {
            RenderSettingsManager.AddCustomSettings(settings, depth);
        }

        public void Unload() {
            RenderSettingsManager.RemoveCustomSettings(settings, depth);
        }

        private void OnEnable() {
            if (autoLoad) {
                Load();
            }
        }

        private void OnDisable() {
            if (autoLoad) {
                Unload();
            }
        }
    }
}
