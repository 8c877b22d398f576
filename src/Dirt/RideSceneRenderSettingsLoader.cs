/*
 * On Start, looks up the current track scene, loads its SceneRenderSettings and pushes them to
 * RenderSettingsManager at the configured depth, then removes them when destroyed. If no scene or
 * no settings are found, nothing is registered and OnDestroy skips removal.
 */
using UnityEngine;

namespace Vellatix.Dirt {
    public class RideSceneRenderSettingsLoader : MonoBehaviour {
        public int depth;

        private SceneRenderSettings _settings;

        private void Start() {
            var sceneInfo = TrackUtils.GetCurrentScene(true);
            if (sceneInfo == null) {
                return;
            }
            _settings = DBUtils.Load<SceneRenderSettings>(sceneInfo, "RenderSettings");
            if (_settings == null) {
                Debug.LogWarningFormat(sceneInfo, "Scene {0} doesn't have render settings", sceneInfo.name);
                return;
            }
            RenderSettingsManager.AddCustomSettings(_settings, depth);
        }

        private void OnDestroy() {
            if (_settings != null) {
                RenderSettingsManager.RemoveCustomSettings(_settings, depth);
            }
        }
    }
}
