/*
 * Keeps a static list of lights, each tagged with a depth, and enables only the lights at the
 * active depth while disabling the rest. Scene lights are gathered on Awake and on every active
 * scene change at depth int.MinValue, so any custom light added through AddCustomLight at a higher
 * depth outranks them. Adding a light always forces a reapply. Removing a light reapplies only
 * when the active depth changes as a result.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Vellatix.Dirt {
    public class LightManager : MonoBehaviour {
        private class LightData {
            public bool isSceneLight;

            public int depth;
            public Light light;
        }

        private static List<LightData> _lights = new List<LightData>();
        private static int? _activeDepth;

        private void Awake() {
            LoadCurrentSceneLights();
        }

        public void LoadCurrentSceneLights() {
            _lights.RemoveAll(i => i.isSceneLight);
            // Old scene entries are dropped first so they are not duplicated. Only lights whose
            // own GameObject is active and that have no SubScene in their parents count as scene
            // lights.
            _lights.AddRange(FindObjectsOfType<Light>().Where(l => l.gameObject.activeSelf).Where(l => l.GetComponentInParent<SubScene>() == null).Select(l => new LightData() { light = l, depth = int.MinValue, isSceneLight = true }));
        }

        private void OnEnable() {
            SceneManager.activeSceneChanged += OnActiveSceneChanged;
        }

        private void OnDisable() {
            SceneManager.activeSceneChanged -= OnActiveSceneChanged;
        }

        private void OnActiveSceneChanged(Scene arg0, Scene arg1) {
            LoadCurrentSceneLights();
            UpdateCurrentSceneLightData(true);
        }

        private static int? GetActiveLightDepth() {
            return _lights.MaxElementOrDefault(i => i.depth)?.depth;
        }

        public static void UpdateCurrentSceneLightData(bool force) {
            int? depth = GetActiveLightDepth();
            if (_activeDepth != depth || force) {
                _activeDepth = depth;
                // A null depth means the list is empty, so no light is touched.
                if (_activeDepth != null) {
                    UseLightData(_activeDepth.Value);
                }
            }
        }

        private static void UseLightData(int depth) {
            // Entries whose Light was destroyed are pruned before toggling, since Unity's null
            // comparison is true for destroyed objects. Every light sharing the active depth stays
            // enabled, not just one.
            _lights.RemoveAll(l => l.light == null);
            foreach (var l in _lights) {
                l.light.enabled = (l.depth == depth);
            }
        }

        public static void AddCustomLight(Light light, int depth) {
            _lights.Add(new LightData { light = light, depth = depth });

            UpdateCurrentSceneLightData(true);
        }

        public static void RemoveCustomLights(Light light, int depth) {
            if (_lights.RemoveAll(i => i.light == light && i.depth == depth) > 0) {
                UpdateCurrentSceneLightData(false);
            }
        }
    }
}
