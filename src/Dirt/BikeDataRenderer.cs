/*
 * Renders runtime icons of whole bikes and caches them in one static dictionary keyed by a hash of
 * every part, style and colour. CreateIcon stores a request first, then hands the ItemRenderer a
 * pre-render coroutine and a completion callback. The coroutine builds the bike under the pivot
 * and pushes custom render settings. OnFinishRender takes those settings back off, stores the
 * texture, disposes of the staged bike and raises `updated` with the key. Static calls depend on
 * an instance having run Awake.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Vellatix.Dirt {
[RequireComponent(typeof(ItemRenderer))]
public class BikeDataRenderer : MonoBehaviour {
    [SerializeField] private ItemRenderOptions _renderOptions;
    [SerializeField] private Transform _pivot;
    [SerializeField] private bool _autoScale;
    [SerializeField] private int _materialIndex;
    /// <summary>
    /// A zero factor makes every scaled half-extent zero, so auto-scaling leaves the root at scale
    /// one.
    /// </summary>
    [SerializeField] private Vector3 _scaleFactor = Vector3.zero;

    public SceneRenderSettings renderSettings;
    /// <summary>
    /// The layer passed with `renderSettings` when they are added before a render and removed after
    /// it.
    /// </summary>
    public int renderSettingsLayer = 1000;

    [SerializeField] private bool _debugMode;

    /// <summary>
    /// Holds whichever instance ran Awake last; static icon creation goes through it.
    /// </summary>
    private static BikeDataRenderer _instance;

    private ItemRenderer _renderer;

    /// <summary>
    /// Raised with a request key when that icon finishes rendering or is cleared.
    /// </summary>
    public static event Action<int> updated;

    private void Awake() {
        _instance = this;
        _renderer = GetComponent<ItemRenderer>();
        _renderOptions.ResetState();
    }

    private class BikePartRenderData {
        public BikePartInfo partInfo;
        public BikePartStyleInfo styleInfo;
        public Color[] styleColors;
    }

    /// <summary>
    /// Colour values are summed as unsigned ints into a long, so colour order does not matter:
    /// swapping two colours yields the same key.
    /// </summary>
    public static int GetBikePartDataKey(BikePartData partData) {
        var number = partData.partInfo.GetHashCode();
        var number1 = partData.styleInfo.GetHashCode();
        long number2 = 0;
        foreach (var c in partData.styleColors) {
            number2 += (uint) ColorUtils.ColorToInt32(c);
        }
        return CommonUtils.MergeHashcode(CommonUtils.MergeHashcode(number, number1), number2);
    }

    /// <summary>
    /// Folds the part keys in order starting from 0, so part order changes the key and a bike with
    /// no parts gets key 0.
    /// </summary>
    public static int GetIconKey(BikeData bikeData) {
        var key = 0;
        foreach (var partData in bikeData.parts) {
            key = CommonUtils.MergeHashcode(key, GetBikePartDataKey(partData));
        }
        return key;
    }

    /// <summary>
    /// True only once rendering has finished, because the icon is filled in by OnFinishRender and
    /// not when the request is made.
    /// </summary>
    public static bool HasIcon(BikeData bikeData) {
        var request = ArrayUtils.GetValue(_requests, GetIconKey(bikeData), null);
        return request != null && request.icon != null;
    }

    /// <summary>
    /// The lookup happens before CreateIcon, so the first call returns null even with `create` set;
    /// the icon arrives later through `updated`.
    /// </summary>
    public static Texture2D GetIcon(BikeData bikeData, bool create) {
        var request = ArrayUtils.GetValue(_requests, GetIconKey(bikeData), null);
        if (request == null) {
            if (create) {
                CreateIcon(bikeData);
            }
        }
        return request == null ? null : request.icon;
    }

    /// <summary>
    /// Returns early for any key already requested, whether or not its render has finished, so each
    /// key is rendered at most once.
    /// </summary>
    public static void CreateIcon(BikeData bikeData) {
        var key = GetIconKey(bikeData);
        var request = ArrayUtils.GetValue(_requests, key, null);
        if (request != null) {
            return;
        }
        if (_instance == null) {
            Debug.LogWarningFormat("No instance of type {0}", typeof(BikePartRenderer).Name);
            return;
        }
        _instance.CreateRequest(key, bikeData);
    }

    /// <summary>
    /// The request goes into the dictionary before rendering starts, so repeated CreateIcon calls
    /// for the same key return early while the render is in progress.
    /// </summary>
    private void CreateRequest(int key, BikeData bikeData) {
        var request = new RenderRequest {
            key = key,
            bikeData = bikeData,
            bikeParts = ArrayUtils.SelectArray<BikePartRenderData, BikePartData>(bikeData.parts, i =>
                new BikePartRenderData {
                    partInfo = i.partInfo,
                    styleInfo = i.styleInfo,
                    styleColors = i.styleColors
                })
        };
        ArrayUtils.AddOrSet(_requests, key, request);
        var rright = _renderOptions.CreateRequest(_renderer, C_PreRender(request), (t => OnFinishRender(request, t)));
        _renderer.MakeTexture(rright);
    }

    private void OnFinishRender(RenderRequest request, Texture2D icon) {
        RenderSettingsManager.RemoveCustomSettings(renderSettings, renderSettingsLayer);
        request.icon = icon;
        // The key is written as eight hex digits; for example key 255 gives
        // "Bike@RuntimeIcon_000000FF".
        icon.name = string.Format("{0}@RuntimeIcon_{1:X8}", "Bike", request.key);
        var go = request.go;
        if (go != null) {
            // In the editor with debug mode on, the staged bike is only hidden so it can be
            // inspected; otherwise it is destroyed.
            if (_debugMode && Application.isEditor) {
                GameObjectUtils.ChangeActive(go, false);
            } else {
                ObjectUtils.DestroySelf(go);
            }
        }
        CommonUtils.SafeInvoke(updated, request.key);
    }

    /// <summary>
    /// Finishes in one step with `yield break`; the settings added here are removed again in
    /// OnFinishRender.
    /// </summary>
    private IEnumerator C_PreRender(RenderRequest request) {
        var constructor = new GameObject("bike").AddComponent<BikeConstructor>();
        constructor.name = request.key.ToString();
        constructor.materialIndex = _materialIndex;
        constructor.Reconstruct(request.bikeData);
        request.go = PlaceRenderGO(constructor.gameObject, _pivot);
        RenderSettingsManager.AddCustomSettings(renderSettings, renderSettingsLayer);
        yield break;
    }

    /// <summary>
    /// Builds a new root at the pivot, puts the bike under it on the pivot's layer and positions it
    /// by its wheels. Auto-scale then scales the root.
    /// </summary>
    private GameObject PlaceRenderGO(GameObject go, Transform pivot) {
        Transform goTransform = new GameObject(go.name + "_Root").transform;
        TransformUtils.ResetPRS(goTransform, pivot);

        var bodyTransform = go.transform;
        TransformUtils.ResetPRS(bodyTransform, goTransform);
        GameObjectUtils.SetChildrenLayer(go, pivot.gameObject.layer, false);
        BikeUtils.ResetBikeLocalPositionByWheels(bodyTransform);
        if (_autoScale) {
            var bounds = CalculateBounds(go);
            // Example: bounds size (4,2,1) with factor (1,1,1) gives half extents (2,1,0.5); the
            // max is 2, so the root scale becomes 0.5 and the largest weighted half-extent becomes
            // 1.
            var scale = Vector3.Scale(_scaleFactor, bounds.size * 0.5f);
            var max = Mathf.Max(new[] {scale.x, scale.y, scale.z});
            if (max > 0) {
                var scaleF = 1 / max;
                goTransform.localScale = Vector3.one * scaleF;
            }
        }
        return goTransform.gameObject;
    }

    /// <summary>
    /// With no renderers this returns a zero-size box at the object's position. Otherwise the first
    /// renderer seeds the box, so that position is not forced inside it.
    /// </summary>
    public static Bounds CalculateBounds(GameObject go) {
        var firstValue = false;
        Bounds bounds = new Bounds(go.transform.position, Vector3.zero);
        foreach (var r in go.GetComponentsInChildren<Renderer>()) {
            if (!firstValue) {
                bounds = r.bounds;
                firstValue = true;
            } else {
                bounds.Encapsulate(r.bounds);
            }
        }
        return bounds;
    }

    private class RenderRequest {
        public int key;
        public BikePartRenderData[] bikeParts;
        public BikeData bikeData;

        public Texture2D icon;
        public GameObject go;
    }

    /// <summary>
    /// Static and shared by all instances; bikes whose keys are equal share one entry and one icon.
    /// </summary>
    private static Dictionary<int, RenderRequest> _requests = new Dictionary<int, RenderRequest>();

    public static IEnumerable<Texture2D> GetAllIcons() {
        return ArrayUtils.SelectNotNull(_requests, p => p.Value.icon);
    }

    /// <summary>
    /// Only entries with a finished icon have their texture destroyed and are removed; requests
    /// still rendering stay in place.
    /// </summary>
    public static void ClearAllIcons() {
        var ids = LinqReplacement.ToArray(_requests.Keys);
        foreach (var id in ids) {
            var request = ArrayUtils.GetValue(_requests, id, null);
            if (request.icon != null) {
                ObjectUtils.DestroySelf(request.icon);
                _requests.Remove(id);
            }
        }
    }

    /// <summary>
    /// Drops the icon references without destroying the textures and raises `updated` for each key.
    /// It works from a copy because removing entries while iterating the dictionary would throw.
    /// </summary>
    [ContextMenu("Clear")]
    private void Clear() {
        var requestsArray = ArrayUtils.ToLinkedList(_requests);
        ArrayUtils.ForEach(requestsArray, p => {
            p.Value.icon = null;
            _requests.Remove(p.Key);
            CommonUtils.SafeInvoke(updated, p.Key);
        });
    }
}
}
