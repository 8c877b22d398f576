/*
 * Chooses which SceneRenderSettings apply by keeping a static list of layered settings with
 * depths, and falls back to a snapshot of the scene's own settings. The layer picked by
 * MaxElementOrDefault on depth, or the scene snapshot when there are no layers, is applied through
 * RenderSettingsUtils.Init. This happens only when the choice changes, or always when forced. The
 * snapshot is taken on Awake and refreshed on every active scene change.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Vellatix {
    public class RenderSettingsManager : MonoBehaviour {
        private class RenderSettingsData {
            public int depth;
            public SceneRenderSettings settings;
        }

        private static RenderSettingsData _sceneSettings;
        private static RenderSettingsData _activeSettings;
        private static List<RenderSettingsData> _layers = new List<RenderSettingsData>();

        private void Awake() {
            _sceneSettings = new RenderSettingsData() {
                depth = 0,
                settings = ScriptableObject.CreateInstance<SceneRenderSettings>(),
            };
            _activeSettings = _sceneSettings;

            LoadCurrentSceneSettings();
        }

        public void LoadCurrentSceneSettings() {
            RenderSettingsUtils.CopyFromCurrentSettings(_sceneSettings.settings);
        }

        private void OnEnable() {
            SceneManager.activeSceneChanged += OnActiveSceneChanged;
        }

        private void OnDisable() {
            SceneManager.activeSceneChanged -= OnActiveSceneChanged;
        }

        private void OnActiveSceneChanged(Scene arg0, Scene arg1) {
            LoadCurrentSceneSettings();
            UpdateCurrentSceneSettings(true);
        }

        private static RenderSettingsData GetActiveSettings() {
            return _layers.MaxElementOrDefault(c => c.depth) ?? _sceneSettings;
        }

        public static void UpdateCurrentSceneSettings(bool force) {
            var result = GetActiveSettings();
            // Compared by reference to the wrapper, so a newly added layer that reuses the same
            // settings object still counts as a change.
            if (_activeSettings != result || force) {
                _activeSettings = result;
                if (_activeSettings != null) {
                    RenderSettingsUtils.Init(_activeSettings.settings);
                }
            }
        }

        public static void AddCustomSettings(SceneRenderSettings settings, int depth) {
            _layers.Add(new RenderSettingsData { settings = settings, depth = depth });

            UpdateCurrentSceneSettings(false);
        }

        public static void RemoveCustomSettings(SceneRenderSettings settings, int depth) {
            if (_layers.RemoveAll(s => s.settings == settings && s.depth == depth) > 0) {
                UpdateCurrentSceneSettings(false);
            }
        }

        private void OnDestroy() {
            if(_sceneSettings != null && _sceneSettings.settings != null) {
                _sceneSettings.settings.DestroySelf();
            }
        }
    }
}
