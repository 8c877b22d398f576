/*
 * Describes one bike part model: its part info, stored local pose, style flags and material paths
 * per level, with its transform and renderer cached in Awake.
 */
using UnityEngine;

namespace Vellatix.Dirt {
    public class BikePartModel : MonoBehaviour {
        [NotNullField]
        public BikePartInfo bikePartInfo;

        public string path;

        public Vector3 position;
        public Vector3 angles;
        public Vector3 scale;

        public bool useStyle;
        public bool useColorStyle;

        public string[] materials;

        private Transform _transform;
        private Renderer _renderer;

        public Transform modelTransform {
            get { return _transform; }
        }

        /// <summary>
        /// Null before Awake, and also when the object has no Renderer.
        /// </summary>
        public Renderer modelRenderer {
            get { return _renderer; }
        }

        public bool hasRenderer {
            get { return _renderer != null; }
        }

        private void Awake() {
            _transform = GetComponent<Transform>();
            _renderer = GetComponent<Renderer>();
        }

        /// <summary>
        /// Applies the stored position, angles and scale as the local transform.
        /// </summary>
        [ContextMenu("Init local tranform")]
        public void InitLocalTransform() {
            transform.localPosition = position;
            transform.localEulerAngles = angles;
            transform.localScale = scale;
        }

        /// <summary>
        /// An index past the end, or a null entry, falls back to the last path, so with two paths
        /// lod 5 gives materials[1]. An empty array gives null.
        /// </summary>
        public string GetMaterialPath(int lod) {
            return materials.ElementAtOrDefault(lod) ?? materials.LastOrDefault();
        }

        public Material LoadMaterial(int lod) {
            return Resources.Load<Material>(GetMaterialPath(lod));
        }
    }
}
