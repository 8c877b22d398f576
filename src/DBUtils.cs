/*
 * Extension methods that resolve the database item attached to a scene object and load,
 * instantiate or localize that item's assets by field key. GetDBItem reads the item from a
 * DBResource component and, when the item is an ImplementationInfo, unwraps its target. Asset
 * loading is delegated to DBLoader.instance, and the prefab, icon, title and description helpers
 * are fixed-key wrappers over Load and DBText. InstantiatePrefab builds on Load and clones the
 * loaded prefab under a parent.
 */
using UnityEngine;

#pragma warning disable 0618

namespace Vellatix
{
public static class DBUtils
{
    #region DBResource

    public static T GetDBItem<T>(this GameObject obj) where T : DBItem
    {
        var res = obj.GetComponent<DBResource>();
        // No DBResource component means no item, whatever T is.
        if (res == null)
        {
            return null;
        }

        T item = res.item as T;
        if (item != null)
        {
            return item;
        }

        // When the stored item is not a T itself, it may be an ImplementationInfo whose target is
        // the real item; a target of another type still yields null.
        var info = res.item as ImplementationInfo;
        if (info != null)
        {
            return info.target as T;
        }

        return null;
    }

    public static DBItem GetDBItem(this GameObject obj)
    {
        return obj.GetDBItem<DBItem>();
    }

    public static T GetDBItem<T>(this Component obj) where T : DBItem
    {
        return obj.gameObject.GetDBItem<T>();
    }

    public static DBItem GetDBItem(this Component obj)
    {
        return obj.gameObject.GetDBItem<DBItem>();
    }

    #endregion

    #region Load

    /// <summary>
    /// Loads the object of type T by the specified key of DB item.
    /// </summary>
    /// <typeparam name="T">Data type</typeparam>
    /// <param name="key">Database field key</param>
    public static T Load<T>(this DBItem item, string key) where T : Object
    {
        return DBLoader.instance.LoadAsset<T>(item, key);
    }

    public static AssetLoadRequest<T> LoadRequest<T>(this DBItem item, string key, bool immediate)
        where T : Object
    {
        return DBLoader.instance.LoadRequest<T>(item, key, immediate);
    }

    public static T LoadComponent<T>(this DBItem item, string key) where T : Component
    {
        GameObject obj = item.Load<GameObject>(key);
        // Null both when the asset is missing and when it has no component of type T.
        return obj != null ? obj.GetComponent<T>() : null;
    }

    public static GameObject LoadPrefab(this DBItem item)
    {
        return item.Load<GameObject>("Prefab");
    }

    public static T LoadPrefab<T>(this DBItem item) where T : Component
    {
        return item.LoadComponent<T>("Prefab");
    }

    public static Texture LoadIcon(this DBItem item)
    {
        return item.LoadIcon(false);
    }

    public static Texture LoadIcon(this DBItem item, bool useDefault)
    {
        Texture icon = item.Load<Texture>("Icon");
        // Without useDefault a missing icon stays null; with it, the Icon entry loaded from
        // DB.instance is used instead.
        if (icon == null && useDefault)
        {
            return DB.instance.Load<Texture>("Icon");
        }

        return icon;
    }

    // Localized text

    public static string GetTitle(this DBItem item)
    {
        return DBText.GetText(item, "Title");
    }

    public static bool HasTitle(this DBItem item)
    {
        return DBText.HasLocale(item, "Title");
    }

    public static string GetDescription(this DBItem item)
    {
        return DBText.GetText(item, "Description");
    }

    public static bool HasDescription(this DBItem item)
    {
        return DBText.HasLocale(item, "Description");
    }

    /// <summary>
    /// Initializes the prefab inside the DB item.
    /// </summary>
    public static GameObject InstantiatePrefab(this DBItem item, Transform parent, string key)
    {
        var prefab = item.Load<GameObject>(key);
        // A missing prefab is reported with both the key and the item before null is returned, and
        // the generic overload passes that null on.
        if (prefab == null)
        {
            Debug.LogError("No prefab " + key + " for " + item);
            return null;
        }

        var instance = prefab.Clone();
        instance.transform.ResetPRS(parent);
        // The clone is named after the database item, not after the prefab.
        instance.name = item.name;
        return instance;
    }

    /// <summary>
    /// Initializes the prefab inside the DB item.
    /// </summary>
    public static GameObject InstantiatePrefab(this DBItem item, Transform parent)
    {
        return item.InstantiatePrefab(parent, "Prefab");
    }

    public static T InstantiatePrefab<T>(this DBItem item, Transform parent, string key)
        where T : Component
    {
        var instance = item.InstantiatePrefab(parent, key);
        // Null either when the prefab was missing or when the clone has no T component.
        return instance != null ? instance.GetComponent<T>() : null;
    }

    /// <summary>
    /// Initializes the prefab inside the DB item.
    /// </summary>
    public static T InstantiatePrefab<T>(this DBItem item, Transform parent) where T : Component
    {
        return item.InstantiatePrefab<T>(parent, "Prefab");
    }

    #endregion
}
}
