/*
 * Sets up the material of one bike part model as an async job. It prefers the style's material and
 * falls back to the model's own material path for materialIndex, then applies the style texture
 * and style colors through the model's MaterialInstance. The loading runs as a coroutine on the
 * given context, and done turns true once it ends.
 */
using System.Collections;
using UnityEngine;

namespace Vellatix.Dirt {
    public class IntiBikePartMaterialJob : AsyncJob<bool> {
        public readonly MonoBehaviour context;
        public readonly BikePartModel model;
        public readonly BikePartStyleInfo styleInfo;
        public readonly Color[] styleColors;
        public readonly bool immediate;
        public readonly int materialIndex;

        private bool _done;

        public IntiBikePartMaterialJob(MonoBehaviour context, BikePartModel model, BikePartStyleInfo styleInfo, Color[] styleColors, int materialIndex, bool immediate) {
            this.context = context;
            this.model = model;
            this.styleInfo = styleInfo;
            this.styleColors = styleColors;
            this.materialIndex = materialIndex;
            this.immediate = immediate;
        }

        public override bool done {
            get { return _done; }
        }

        /// <summary>
        /// Always true, even when no material was found; callers can only wait on done.
        /// </summary>
        public override bool result {
            get { return true; }
        }

        /// <summary>
        /// A model with no renderer has nothing to set up, so the job finishes at once; otherwise
        /// done stays false until the coroutine ends.
        /// </summary>
        public override bool StartJob() {
            if(NeedLoad())
                context.StartCoroutine(AsyncJobUtils.C_SmartRoutine(C_AsyncLoad()));
            else
                _done = true;
            return true;
        }

        private bool NeedLoad() {
            return model.hasRenderer;
        }

        private IEnumerator C_AsyncLoad() {
            model.modelRenderer.receiveShadows = false;

            // The style's own material comes first; the model's path list is used only when the
            // style gives none.
            var styleMaterialRequest = styleInfo.LoadRequest<Material>("Material", immediate);
            yield return styleMaterialRequest.AsYieldInstruction(true);
            var sourceMaterial = styleMaterialRequest.result;

            if(sourceMaterial == null) {
                // GetMaterialPath falls back to the last path when materialIndex is past the end
                // of the list.
                var materialPath = model.GetMaterialPath(materialIndex);
                var materialRequest = DBLoader.instance.LoadRequest<Material>(materialPath, immediate);
                yield return materialRequest.AsYieldInstruction(true);
                sourceMaterial = materialRequest.result;
                if(sourceMaterial == null) {
                    Debug.LogErrorFormat("No material with path {0}", materialPath);
                    // Marks the job done on failure too, so callers waiting on done are not left
                    // waiting forever.
                    _done = true;
                    yield break;
                }
            }

            model.modelRenderer.sharedMaterial = sourceMaterial;

            // The texture and colors below go to the MaterialInstance material, not to the shared
            // material assigned above.
            var materialInstance = model.gameObject.GetComponent<MaterialInstance>(true);

            if(model.useStyle) {
                var textureReferenceRequest = styleInfo.LoadRequest<ObjectRefInfo>("Obj", immediate);
                yield return textureReferenceRequest.AsYieldInstruction(true);
                var referenceInfo = textureReferenceRequest.result;
                // A missing texture reference is only logged; the material stays assigned and the
                // colors below are still applied.
                if(referenceInfo == null)
                    Debug.LogErrorFormat("Style {0} doesnt have a reference with texture", styleInfo);
                else
                    materialInstance.material.mainTexture = ObjectReferenceableUtils.GetTarget<Texture>(referenceInfo);
            }

            // Color i goes to shader property _Color(i+1), so three colors set _Color1, _Color2
            // and _Color3.
            if(model.useColorStyle && styleColors != null)
                for(var i = 0; i < styleColors.Length; i++)
                    materialInstance.material.SetColor(string.Format("_Color{0}", i + 1), styleColors[i]);

            _done = true;
        }
    }
}
