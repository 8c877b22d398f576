using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Vellatix
{
    /// <summary>
    /// Поиск объектов и компонентов во всех загруженных сценах.
    /// </summary>
    public static class SceneUtils
    {
        private static List<GameObject> _tmpGameObjects = new List<GameObject>(20);

        /// <summary>
        /// Перебирает корневые GameObjects всех загруженных сцен.
        /// В основном нужна, чтобы при поиске на сцене компонентов использовать более оптимальные GetComponents().
        /// </summary>
        public static IEnumerable<GameObject> GetRootGameObjects()
        {
            for (int i = 0; i < SceneManager.sceneCount; i++)
            {
                SceneManager.GetSceneAt(i).GetRootGameObjects(_tmpGameObjects);
                foreach (var go in _tmpGameObjects)
                {
                    yield return go;
                }
            }
        }

        /// <summary>
        /// Перебирает объекты в сцене, будь они отключены или скрыты.
        /// </summary>
        public static IEnumerable<T> FindSceneComponents<T>()
            where T : Component
        {
            List<T> tmpComponents = new List<T>(10);
            foreach (var go in GetRootGameObjects())
            {
                go.GetComponentsInChildren(true, tmpComponents);
                foreach (var component in tmpComponents)
                {
                    yield return component;
                }
            }
        }
    }
}
