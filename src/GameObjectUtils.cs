/*
 * Extension helpers for GameObjects: creating and recreating children that take the parent's
 * layer, looking up components on the object, its ancestors or through interface types, sending
 * messages with a fallback receiver, cloning a prefab with a callback that runs before activation,
 * and changing layers or active state. Several methods share one static component buffer, filling
 * it from GetComponents, reading it, and clearing it before they return, so no references stay in
 * it between calls.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix {
    public static class GameObjectUtils {
        /// <summary>
        /// Scratch list reused by the list-filling queries and ClearComponents instead of
        /// allocating a new one per call.
        /// </summary>
        private static readonly List<Component> _tmpComponents = new List<Component>(10);

        private static void ClearTmp() {
            _tmpComponents.Clear();
        }
        #region Child
        public static void DestroyChildren(this UnityEngine.GameObject obj) {
            TransformUtils.DestroyChildren(obj.transform);
        }

        /// <summary>
        /// The new name falls back from the given name to the old child's name to "child". The old
        /// child is detached before Destroy, since Unity defers destruction to the end of the frame
        /// and it would otherwise still be listed under the parent.
        /// </summary>
        public static void RecreateChild(this UnityEngine.GameObject parent, ref UnityEngine.GameObject child, string name) {
            string objName = name;
            if (child != null) {
                if (objName.IsNullOrEmpty()) {
                    objName = child.name;
                }
                child.transform.parent = null;
                UnityEngine.Object.Destroy(child);
            }
            child = new GameObject(!objName.IsNullOrEmpty() ? objName : "child");
            child.layer = parent.layer;
            TransformUtils.ResetPRS(child.transform, parent.transform);
        }
        #endregion
        #region GameObject
        public static GameObject FindByName(this IEnumerable<GameObject> enumerable, string name) {
            foreach (GameObject item in enumerable) {
                if (item != null && string.Compare(item.name, name, true) == 0) {
                    return item;
                }
            }

            return null;
        }

        public static GameObject CreateChild(this GameObject parent, string name) {
            GameObject child = new GameObject(name);
            child.layer = parent.layer;
            TransformUtils.ResetPRS(child.transform, parent.transform);
            return child;
        }

        /// <summary>
        /// Returns the existing component, or adds one when add is true; otherwise null.
        /// </summary>
        public static T GetComponent<T>(this GameObject obj, bool add) where T : Component {
            T component = obj.GetComponent<T>();
            if (component != null) {
                return component;
            }
            return add ? obj.AddComponent<T>() : null;
        }

        /// <summary>
        /// Walks from this object up to the root and returns the nearest match; the bool test
        /// treats destroyed components as missing.
        /// </summary>
        public static T GetParentComponent<T>(this GameObject obj) where T : Component {
            for (Transform p = obj.transform; p != null; p = p.parent) {
                T tag = p.GetComponent<T>();
                if (tag) {
                    return tag;
                }
            }

            return null;
        }

        /// <summary>
        /// Lazily yields every match from this object upward, nearest first.
        /// </summary>
        public static IEnumerable<T> GetParentComponents<T>(this GameObject obj) where T : Component {
            Transform current = obj.transform;
            while (current != null) {
                T res = current.GetComponent<T>();
                if (res) {
                    yield return res;
                }
                current = current.parent;
            }
        }

        public static T GetComponentInParent<T>(this GameObject go, bool includeInactive) where T : Component {
            return go.transform.GetComponentInParent<T>(includeInactive);
        }

        /// <summary>
        /// GetComponent(Type) accepts interface types, so this returns the first component
        /// implementing T, or null.
        /// </summary>
        public static T GetInterfaceComponent<T>(this GameObject go) where T : class {
            return go.GetComponent(typeof(T)) as T;
        }

        public static T[] GetInterfaceComponents<T>(this GameObject go) where T : class {
            Component[] components = go.GetComponents(typeof(T));
            return components.SelectArray(c => c as T);
        }

        /// <summary>
        /// Clears list before filling it, while GetMoreInterfaceComponents below appends to
        /// whatever the list already holds.
        /// </summary>
        public static void GetInterfaceComponents<T>(this GameObject go, List<T> list) where T : class {
            list.Clear();
            go.GetComponents(typeof(T), _tmpComponents);
            for (int i = 0; i < _tmpComponents.Count; i++) {
                list.Add(_tmpComponents[i] as T);
            }
            ClearTmp();
        }

        public static void GetMoreInterfaceComponents<T>(this GameObject go, List<T> list) where T : class {
            go.GetComponents(typeof(T), _tmpComponents);
            for (int i = 0; i < _tmpComponents.Count; i++) {
                list.Add(_tmpComponents[i] as T);
            }
            ClearTmp();
        }

        /// <summary>
        /// Nothing is sent for a null or empty function name, and a null receiver falls back to
        /// this object.
        /// </summary>
        public static void SendToReceiverOrSelf(this GameObject gameObject, GameObject receiver, string function) {
            if (string.IsNullOrEmpty(function)) {
                return;
            }
            if (receiver == null) {
                receiver = gameObject;
            }
            receiver.SendMessage(function);
        }

        public static void SendToReceiverOrSelf(this GameObject gameObject, GameObject receiver, string function, object arg) {
            if (string.IsNullOrEmpty(function)) {
                return;
            }
            if (receiver == null) {
                receiver = gameObject;
            }
            receiver.SendMessage(function, arg);
        }

        public static bool GetActive(GameObject go) {
            return go && go.activeInHierarchy;
        }
        #endregion
        #region Clone and Layer
        /// <summary>
        /// The prefab is switched off while it is cloned, so the callback can set up the clone
        /// before the final SetActive calls give both objects the prefab's original active state
        /// back.
        /// </summary>
        public static GameObject Instantiate(this GameObject prefab, Action<GameObject> beforeAwake) {
            bool state = prefab.activeSelf;
            prefab.SetActive(false);
            GameObject clone = prefab.Clone();
            if (beforeAwake != null) {
                beforeAwake(clone);
            }
            prefab.SetActive(state);
            clone.SetActive(state);
            return clone;
        }

        public static bool InLayer(this GameObject obj, LayerMask mask) {
            // Layer 8 gives mask bit 256, so a mask of value 257 contains it.
            int objLayerMask = (1 << obj.layer);
            return (objLayerMask & mask.value) != 0;
        }

        public static void ChangeLayer(this GameObject obj, int from, int layer, bool includeInactive = false) {
            // GetComponentsInChildren includes this object itself, and only objects whose layer
            // equals from are changed.
            Transform[] ts = obj.transform.GetComponentsInChildren<Transform>(includeInactive);
            foreach (Transform transform in ts) {
                if (transform.gameObject.layer == from) {
                    transform.gameObject.layer = layer;
                }
            }
        }

        public static void SetChildrenLayer(this GameObject obj, int layer, bool includeInactive = false) {
            Transform[] ts = obj.transform.GetComponentsInChildren<Transform>(includeInactive);
            foreach (Transform transform in ts) {
                transform.gameObject.layer = layer;
            }
        }

        public static GameObject CloneTo(this GameObject source, Transform parent) {
            GameObject clone = source.Clone();
            TransformUtils.ResetPRS(clone.transform, parent);
            return clone;
        }
        #endregion
        #region Active/Enable
        /// <summary>
        /// Compares activeSelf, not activeInHierarchy, and returns true only when SetActive was
        /// actually called.
        /// </summary>
        public static bool ChangeActive(this GameObject go, bool active) {
            if (go.activeSelf == active) {
                return false;
            }
            go.SetActive(active);
            return true;
        }
        #endregion
        #region Component
        public static void ClearComponents(this GameObject go) {
            go.GetComponents(_tmpComponents);
            // Walks backwards from the last component and stops before index 0, so the first
            // component GetComponents returned is left in place.
            for (int i = _tmpComponents.Count; i > 1; i--) {
                _tmpComponents[i - 1].DestroySelf();
            }
            ClearTmp();
        }
        #endregion
    }
}
