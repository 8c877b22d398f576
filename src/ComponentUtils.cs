/*
 * Extension helpers for Unity components: finding a component by walking up or down the transform
 * hierarchy, fetching components through interface types, cloning a prefab with a hook before
 * activation, copying public state between two components by reflection, and destroying a
 * component's GameObject. Interface lookups and cloning hand off to GameObjectUtils, and
 * destruction goes through ObjectUtils.DestroySelf.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Vellatix {
    public static class ComponentUtils {
        #region Component
        /// <summary>
        /// Climbs parent links until a transform has none, then looks only on that root object, so
        /// a component on the starting object or any middle ancestor is not returned.
        /// </summary>
        public static T GetRootComponent<T>(this Component comp) where T : Component {
            Transform transform = comp.transform;

            while (transform.parent != null) {
                transform = transform.parent;
            }

            return transform.gameObject.GetComponent<T>();
        }

        /// <summary>
        /// Unity's own GetComponentInParent skips inactive objects, so the inactive case walks from
        /// this transform up to the root itself and returns the nearest match, or default(T) when
        /// no level has one.
        /// </summary>
        public static T GetComponentInParent<T>(this Component comp, bool includeInactive) where T : Component {
            if (!includeInactive) {
                return comp.GetComponentInParent<T>();
            }
            for (Transform transform = comp.transform; transform != null; transform = transform.parent) {
                T component = transform.GetComponent<T>();
                if (component != null) {
                    return component;
                }
            }

            return default (T);
        }

        /// <summary>
        /// Search order is this object, then active ancestors, then descendants including inactive
        /// ones; the first non-null result wins.
        /// </summary>
        public static T GetComponentInHierarchy<T>(this Component component) where T : Component {
            T comp = component.GetComponent<T>();
            if (comp == null) {
                comp = component.GetComponentInParent<T>();
            }
            if (comp == null) {
                comp = component.GetComponentInChildren<T>(true);
            }

            return comp;
        }

        public static T GetInterfaceComponent<T>(this Component component) where T : class {
            return component.gameObject.GetInterfaceComponent<T>();
        }

        public static T[] GetInterfaceComponents<T>(this Component component) where T : class {
            return component.gameObject.GetInterfaceComponents<T>();
        }

        /// <summary>
        /// Fills a cached reference lazily: the lookup runs only while the reference is still null,
        /// so later calls cost one comparison.
        /// </summary>
        public static void GetComponentOnce<T>(this Component component, ref T reference) where T : Component {
            if (reference == null) {
                reference = component.GetComponent<T>();
            }
        }
        #endregion

        #region Animation

        public static IEnumerable<AnimationState> GetStates(this Animation animation) {
            return animation.Cast<AnimationState>();
        }
        #endregion

        #region List Extensions
        /// <summary>
        /// Returns the first non-null item whose GameObject name matches ignoring case, or null
        /// when none does.
        /// </summary>
        public static T FindByName<T>(this IEnumerable<T> enumerable, string name) where T : Component {
            foreach (T item in enumerable) {
                if (item != null && string.Compare(item.gameObject.name, name, true) == 0) {
                    return item;
                }
            }

            return null;
        }

        #endregion
        #region Prefab Clone
        /// <summary>
        /// Depends on GameObjectUtils.Instantiate calling its callback before it returns, so the
        /// captured component is set by the time it is returned and beforeAwake has seen it before
        /// the clone is activated.
        /// </summary>
        public static T Instantiate<T>(this T prefab, Action<T> beforeAwake) where T : Component {
            T component = default(T);
            GameObjectUtils.Instantiate(prefab.gameObject, go => {
                component = go.GetComponent<T>();
                beforeAwake(component);
            });
            return component;
        }
        #endregion
        #region Copy
        /// <summary>
        /// Copies public instance fields and readable, writable public properties found on the
        /// runtime type of from; names in ignore are skipped for both, while name and tag are
        /// skipped only among properties.
        /// </summary>
        public static void CopyComponentFrom<T>(this T to, T from, bool debug, params string[] ignore) where T : Component {
            string[] alwaysIgnore = new[] { "name", "tag" };
            Type type = from.GetType();
            var fields = type.GetFields();
            foreach (var field in fields) {
                if (field.IsStatic) {
                    continue;
                }
                if (ignore != null && ignore.Contains(field.Name)) {
                    continue;
                }
                if (debug) {
                    Debug.LogFormat(
                        "Change field {0} value from {1} to {2}",
                        field.Name,
                        field.GetValue(to),
                        field.GetValue(from));
                }
                field.SetValue(to, field.GetValue(from));
            }
            var properties = type.GetProperties();
            foreach (var property in properties) {
                if (!property.CanRead || !property.CanWrite) {
                    continue;
                }
                if (alwaysIgnore.Contains(property.Name) || (ignore != null && ignore.Contains(property.Name))) {
                    continue;
                }
                if (debug) {
                    Debug.LogFormat(
                        "Change property {0} value from {1} to {2}",
                        property.Name,
                        property.GetValue(to, null),
                        property.GetValue(from, null));
                }
                property.SetValue(to, property.GetValue(from, null), null);
            }
        }
        #endregion
        #region Destroy
        /// <summary>
        /// Passing by ref lets the caller's variable be nulled in the same call, so it cannot point
        /// at the destroyed object afterwards.
        /// </summary>
        public static void DestroyGameObjectRef<T>(ref T component) where T : Component {
            DestroyGameObject(component);
            component = null;
        }

        public static void DestroyGameObject(this Component component) {
            DestroyGameObject(component, true);
        }

        public static void DestroyGameObject(this Component component, bool detach) {
            if (detach) {
                component.transform.parent = null;
            }
            ObjectUtils.DestroySelf(component.gameObject);
        }

        #endregion
    }
}
