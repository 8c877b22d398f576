/*
 * Each frame, also in edit mode, sorts this transform's children by name and copies their count
 * into a public field.
 */
using UnityEngine;

namespace Vellatix
{
    [ExecuteInEditMode]
    public class SortChilndren : MonoBehaviour
    {
        public int childCount;
        public bool naturalCompare;

        void Update()
        {
            childCount = transform.childCount;
            TransformUtils.SortChildrenByName(transform, naturalCompare);
        }
    }
}
