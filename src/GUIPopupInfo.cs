/*
 * Popup database entry with the GUIPopup prefab type, a layer, and contexts.
 */
using UnityEngine;

namespace Vellatix
{
    [DBPrefab(typeof(GUIPopup))]
    public class GUIPopupInfo : GUIFormInfo
    {
        public GUILayerInfo layer;

        [NotNullField]
        public GUIContextInfo[] contexts;
    }
}
