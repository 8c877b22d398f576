/*
 * Empty database item type that popups reference through their layer field.
 */
using UnityEngine;

namespace Vellatix
{

    public class GUILayerInfo : DBItem
    {
		
    }
}
