/*
 * Binds a texture from a data source to one texture property of one material on this object's
 * Renderer. Init must succeed first: it caches the Renderer and prepares the source property. Each
 * update then reads the texture and writes it to the material at _materialIndex under _textureKey,
 * and only when the value has changed.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Vellatix.Binding {
    [RequireComponent(typeof(Renderer))]
    [AddComponentMenu("Data binding receivers/Renderer material texture")]
    public class DataReceiverRendererMaterialTexture: DataReceiver {
        [SerializeField][PropertyDelegateSettings(typeof(IDataSource), typeof(Texture))]
        private PropertyDelegate _sourceProperty;
        [SerializeField] private int _materialIndex;

        private Renderer _renderer;


        /// <summary>
        /// Shader property name to write to. It defaults to the main texture property.
        /// </summary>
        [SerializeField] private string _textureKey = "_MainTex";


        protected override bool Init() {
            this._renderer = this.GetComponent<Renderer>();

            return this._renderer != null &&
                   this._sourceProperty.Initialize<Texture>();
        }

        protected override void OnUpdateReceiver() {
            Texture value = this._sourceProperty.Get<Texture>();
            // Renderer.materials gives this renderer's own material instances. If no material is
            // found at the index, the update does nothing.
            Material material =  ArrayUtils.ElementAtOrDefault(this._renderer.materials, this._materialIndex);
            if (material != null && material.GetTexture(this._textureKey) != value) {
                material.SetTexture(this._textureKey, value);
            }
        }

        /// <summary>
        /// Yields the one bound source object to the base receiver.
        /// </summary>
        protected override IEnumerable<object> GetDataSources() {
            yield return this._sourceProperty.GetTarget();
        }
    }
}
