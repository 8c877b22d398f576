/*
 * Base component that counts notices for one passed-in item. GetItemType names the item type it
 * expects, and HasNotices checks for a positive count.
 */
using UnityEngine;
using System;

namespace Vellatix.Dirt {
public abstract class ItemNotice : MonoBehaviour
{
    public virtual bool updateByTime { get { return false; } }

    public virtual Type GetItemType()
    {
        return typeof(object);
    }

    public virtual bool HasNotices(object item)
    {
        return GetNoticesCount(item) > 0;
    }

    public abstract int GetNoticesCount(object item);
}

}
