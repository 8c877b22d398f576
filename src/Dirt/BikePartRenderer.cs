/*
 * Renders bike-part icons in the background and keeps them in a static cache keyed by GetIconKey.
 * The static calls go through the single scene instance. CreateRequest stores a pending entry,
 * then hands ItemRenderer the C_PreRender coroutine and a callback. C_PreRender loads the prefab,
 * places and fits it at the pivot, applies the materials and pushes the render settings.
 * OnFinishRender stores the texture, removes those settings, disposes of the clone and raises
 * updated with the key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Dirt
{
    [RequireComponent(typeof(ItemRenderer))] //Chega de GetComponent x(
    public class BikePartRenderer : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake; the static methods do nothing except log a warning while it is null.
        /// </summary>
        private static BikePartRenderer _instance;
        /// <summary>
        /// An entry with a null icon means the render is still pending, and its presence alone is
        /// enough to block a second request.
        /// </summary>
        private static Dictionary<int, RenderRequest> _requests = new Dictionary<int, RenderRequest>();

        public static event Action<int> updated;

        public SceneRenderSettings renderSettings;
        /// <summary>
        /// Passed as the layer when the custom settings are added before a render and removed after
        /// it.
        /// </summary>
        public int renderSettingsLayer = 1000;

        [SerializeField]
        private ItemRenderOptions _renderOptions;

        [SerializeField]
        private Transform _pivot;

        [SerializeField]
        private int _materialIndex;

        /// <summary>
        /// With the default zero, maxSize in PlacePrefab is 0, so no fit scaling happens.
        /// </summary>
        [SerializeField]
        private Vector3 _scaleFactor = Vector3.zero;

        [SerializeField]
        private bool _debugMode;
        
        private ItemRenderer _renderer;

        void Awake()
        {
            _instance = this;
            _renderer = GetComponent<ItemRenderer>();
            _renderOptions.ResetState();
        }

        public static int GetIconKey(BikePartData partData)
        {
            int code0 = partData.partInfo.GetHashCode();
            int code1 = partData.styleInfo.GetHashCode();
            long code2 = 0;

            if (partData.styleColors != null)
            {
                foreach (var color in partData.styleColors)
                {
                    // The colors are summed as unsigned values in a long, so the order of the
                    // colors does not change the key.
                    code2 += (uint)ColorUtils.ColorToInt32(color); //long
                }
            }

            return CommonUtils.MergeHashcode(CommonUtils.MergeHashcode(code0, code1), code2);
        }

        /// <summary>
        /// Checa se um icone já está feito
        /// </summary>
        /// <param name="partData"></param>
        /// <returns></returns>
        public static bool HasIcon(BikePartData partData)
        {
            var key = GetIconKey(partData);
            var req = _requests.GetValue(key, null);
            // A pending request counts as having no icon.
            return req != null && req.icon != null;
        }

        /// <summary>
        /// Retorna um icone apartir do partData passado
        /// </summary>
        /// <param name="partData">PartData; deve ter todos os campos preenchidos</param>
        /// <param name="create">Se não tiver um icone pronto, criar logo</param>
        /// <returns></returns>
        public static Texture2D GetIcon(BikePartData partData, bool create)
        {
            var key = GetIconKey(partData);
            var req = _requests.GetValue(key, null);

            // req is read before CreateIcon runs, so the first call returns null even when create
            // is true; callers get the texture later through updated.
            if (req == null)
            {
                if (create)
                {
                    CreateIcon(partData);
                }
            }

            return req == null ? null : req.icon;
        }

        /// <summary>
        /// Cria um renderer de parte de moto em background; atualiza assim que é renderizado
        /// </summary>
        /// <param name="partData"></param>
        public static void CreateIcon(BikePartData partData)
        {
            var key = GetIconKey(partData);
            var req = _requests.GetValue(key, null);
            // Any existing entry, pending or finished, stops a duplicate render.
            if (req != null)
            {
                return; //Já tem!
            }

            if (_instance == null)
            {
                Debug.LogWarningFormat("No instance of type {0}", typeof(BikePartRenderer).Name);
                return;
            }

            _instance.CreateRequest(key, partData);
        }

        void CreateRequest(int key, BikePartData partData)
        {
            var request = new RenderRequest()
            {
				key 			= key,
                partInfo 		= partData.partInfo,
                styleInfo 		= partData.styleInfo,
                styleColors 	= partData.styleColors
            };

            // The entry is registered before rendering starts, so calls made while it is in flight
            // find it and return early.
            _requests.AddOrSet(key, request);

            var rRequest = _renderOptions.CreateRequest(_renderer, C_PreRender(request), t => OnFinishRender(request, t));
            _renderer.MakeTexture(rRequest);
        }

        void OnFinishRender(RenderRequest request, Texture2D icon)
        {
            // Undoes the AddCustomSettings call at the end of C_PreRender.
            RenderSettingsManager.RemoveCustomSettings(renderSettings, renderSettingsLayer);

            request.icon = icon;
            // The key is written as eight hex digits; for example, key 255 gives
            // "…@RuntimeIcon_000000FF", and -1 gives "FFFFFFFF".
            icon.name = string.Format("{0}@RuntimeIcon_{1:X8}", request.partInfo.name, request.key);

            var root = request.go;

            if (root != null)
            {
                // In editor debug mode the clone is kept but hidden so it can be inspected;
                // otherwise it is destroyed.
                if (_debugMode && Application.isEditor)
                {
                    GameObjectUtils.ChangeActive(root, false);
                }
                else
                {
                    ObjectUtils.DestroySelf(root);
                }
            }

            CommonUtils.SafeInvoke(updated, request.key);
        }

		IEnumerator C_PreRender (RenderRequest request)
		{
			var partInfo = request.partInfo;
			var prefabRequest = DBUtils.LoadRequest<GameObject> (partInfo, "Prefab", false);

			yield return AsyncJobUtils.AsYieldInstruction (prefabRequest); //Aguarda o prefab
			var prefab = prefabRequest.result;

			//Primeiro colocar na cena e obter seus bounds
			request.go = PlacePrefab (prefab, _pivot);

			var materialIndex = _materialIndex;

			//Lê cada texture com base na info
			foreach (var model in request.go.GetComponentsInChildren<BikePartModel> ()) 
			{
				// Each model's material job is awaited in turn before the next one starts.
				var materialLoadJob = new IntiBikePartMaterialJob (this, model, request.styleInfo, request.styleColors, materialIndex, false);
				yield return AsyncJobUtils.AsYieldInstruction (materialLoadJob);
			}

            // The settings are pushed last, just before the render; OnFinishRender removes them.
            RenderSettingsManager.AddCustomSettings(renderSettings, renderSettingsLayer);
		}

		//Coloca na posição do pivot; caso seja maior que o pivot, ajusta
		GameObject PlacePrefab (GameObject prefab, Transform pivot)
		{
			var root = new GameObject (prefab.name + "_Root").transform;
			TransformUtils.ResetPRS (root, pivot);

			var clone = ObjectUtils.Clone (prefab);

			//Vamos ajustar a posição da peça para o centro do pivot
			var modelTransform = clone.transform;
			TransformUtils.ResetPRS (modelTransform, root);

			//PAra a rotação dar certo; aplica a camada do pivot na peça
			var layer = pivot.gameObject.layer;
			GameObjectUtils.SetChildrenLayer (clone, layer);

			var bounds = CalculateBounds (clone);

			// Shifts the clone so that the center of its renderers lands where its transform was
			// placed.
			var offset = modelTransform.position - bounds.center;

			modelTransform.localPosition += offset;

			// Example: _scaleFactor (1,1,1) and bounds size (2,4,1) give half-extents (1,2,0.5),
			// so maxSize is 2 and root is scaled to 0.5.
			var boundSize = Vector3.Scale (_scaleFactor, bounds.size * 0.5f);

			var maxSize = Mathf.Max (boundSize.x, boundSize.y, boundSize.z);
			//Irá ajustar o tamanho para caber no pivot
			if (maxSize > 0) {
				var resizeAmount = 1f / maxSize;
				root.localScale = Vector3.one * resizeAmount;
			}

			return root.gameObject;
		}

		public static Bounds CalculateBounds (GameObject go)
		{
			var initialized = false;
			// The first renderer seeds the box, so that the zero-size start at the object's
			// position is not merged in. If there are no renderers, that zero box is returned.
			var bound = new Bounds (go.transform.position, Vector3.zero);

			foreach (var renderer in go.GetComponentsInChildren<Renderer> ()) {
				if(!initialized)
				{
					bound = renderer.bounds;
					initialized = true;
				}else{
					bound.Encapsulate(renderer.bounds);
				}
			}

			return bound;
		}

	    public static IEnumerable<Texture2D> GetAllIcons()
	    {
	        // Pending requests have a null icon and are skipped.
	        return _requests.SelectNotNull(p => p.Value.icon);
	    }

	    public static void ClearAllIcons()
	    {
	        // The keys are copied first because removing entries while enumerating Keys would
	        // throw. Pending entries are kept.
	        var keys = _requests.Keys.ToArray();

			foreach (var key in keys)
			{
				var req = _requests.GetValue(key, null);
				if (req.icon != null) {
					ObjectUtils.DestroySelf(req.icon);
					_requests.Remove(key);
				}
			}
	    }

        #region Classes

		private class RenderRequest
		{
			public int key;
			public BikePartInfo partInfo;
			public BikePartStyleInfo styleInfo;
			public Color[] styleColors;
			public Texture2D icon;
			/// <summary>
			/// Holds the placed clone from C_PreRender until OnFinishRender disposes of it.
			/// </summary>
			public GameObject go;
		}

        #endregion
    }
}
