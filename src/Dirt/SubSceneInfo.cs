/*
 * Database entry that refers to a prefab with a SubScene component.
 */
using UnityEngine;

using Vellatix.NGUI;

namespace Vellatix.Dirt
{
    [DBPrefab(typeof(SubScene))]
    public class SubSceneInfo : DBItem
    {}
}
