/*
 * Base for behaviours that follow the active state of the nearest SubScene above them. Awake finds
 * that SubScene and calls Init; while enabled the component listens to activeChanged and passes
 * the new state to SetActive. The helpers walk every registered SubSceneObject and yield
 * components of a type from those under the same SubScene, or under no SubScene at all.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Vellatix.Dirt
{
    public abstract class SubSceneComponent : MonoBehaviour
    {
        private SubScene _scene;

        public SubScene scene
        {
            get
            {
                return _scene;
            }
        }

        void Awake()
        {
            // A SubScene must exist on this object or a parent, since OnEnable and OnDisable use
            // _scene without a null check.
            _scene = GetComponentInParent<SubScene>();
            Init();
        }

        public virtual void Init()
        {
        }

        void OnEnable()
        {
            _scene.activeChanged += OnActiveChanged;
        }

        void OnDisable()
        {
            _scene.activeChanged -= OnActiveChanged;
        }

        void OnActiveChanged()
        {
            SetActive(_scene.active);
        }

        protected abstract void SetActive(bool active);

        protected IEnumerable<T> GetGlobalObjectComponents<T>() where T : Component
        {
            foreach (var obj in SubSceneObject.sceneObjectst)
            {
                // Global objects are those with no SubScene above them.
                if (obj.GetComponentInParent<SubScene>() == null)
                {
                    foreach (var component in obj.GetObjectComponents<T>())
                    {
                        yield return component;
                    }
                }
            }
        }

        protected IEnumerable<T> GetObjectComponents<T>() where T : Component
        {
            foreach (var obj in SubSceneObject.sceneObjectst)
            {
                if (obj.GetComponentInParent<SubScene>() == scene)
                {
                    foreach (var component in obj.GetObjectComponents<T>())
                    {
                        yield return component;
                    }
                }
            }
        }
    }
}
