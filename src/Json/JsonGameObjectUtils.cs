/*
 * Rebuilds and saves game objects as JSON dictionaries. The "item" and "key" entries name the
 * resource to load. Every component on the object and its children can read or write its own data
 * through the Decode and Encode messages.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Json
{
    public static class JsonGameObjectUtils
    {
        public static GameObject CreateGameObject(this IDictionary<string, object> jsonObject)
        {
            var item = jsonObject.GetDBItem<DBItem>("item", null);
            var key = jsonObject.GetString("key", string.Empty);

            // The clone is made before Decode is broadcast, so components change the new instance
            // and never the loaded resource.
            var go = DBUtils.Load<GameObject>(item, key).Clone();
            go.BroadcastMessage("Decode", jsonObject, SendMessageOptions.DontRequireReceiver);
            return go;
        }

        public static T FromGameObject<T>(GameObject go)
            where T : IDictionary<string, object>, new()
        {
            var jsonObject = new T();
            // Components encode first; the "item" and "key" written afterwards overwrite any
            // entries of the same name.
            go.BroadcastMessage("Encode", jsonObject, SendMessageOptions.DontRequireReceiver);

            // The root must carry a DBResource; without it, reading item throws.
            var res = go.GetComponent<DBResource>();
            var item = res.item;
            var key = res.key;

            jsonObject.Set("item", item);
            jsonObject.Set("key", key);

            return jsonObject;
        }
    }
}
