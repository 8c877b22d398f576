/*
 * Converts pivot flags to a normalized offset where 0 is left or bottom, 1 is right or top, and
 * 0.5 is center. Right wins over Left if both are set, and Top wins over Bottom. For example, the
 * Top and Left flags together give (0, 1), and no flags give (0.5, 0.5).
 */
using UnityEngine;

namespace Vellatix
{
    public static class Pivot2DUtils
    {
        public static Vector2 GetPivotOffset(this Pivot2D type)
        {
            Vector2 result = Vector2.zero;
            if (type.IsFlag(Pivot2D.Right))
            {
                result.x = 1;
            }
            else if (type.IsFlag(Pivot2D.Left))
            {
                result.x = 0;
            }
            else
            {
                result.x = 0.5f;
            }

            if (type.IsFlag(Pivot2D.Top))
            {
                result.y = 1;
            }
            else if (type.IsFlag(Pivot2D.Bottom))
            {
                result.y = 0;
            }
            else
            {
                result.y = 0.5f;
            }

            return result;
        }
    }
}
