/*
 * Registers one Light with LightManager at a chosen depth, either on demand through Load and
 * Unload or automatically on enable and disable when autoLoad is set.
 */
using UnityEngine;

namespace Vellatix.Dirt {
    public class LightLoader : MonoBehaviour {

        public bool autoLoad;
        public Light light;

        public int depth;

        public void Load() {
            LightManager.AddCustomLight(light, depth);
        }

        public void Unload() {
            LightManager.RemoveCustomLights(light, depth);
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
