/*
 * Component base for loading from profile data; SyncDBItemsManager sets loaded, and it is not
 * serialized.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
public abstract class SyncComponent : MonoBehaviour
{
    [System.NonSerialized]
    public bool loaded = false;

    public abstract void Load(ServerProfileData data);
    public abstract void Reload(ServerProfileData data);
}
}
