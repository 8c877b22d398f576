/*
 * Spreads list items evenly around a circle of the given radius and turns each one to match its
 * angle. Index 0 sits at the top and later items go clockwise. Four items with radius 100 land at
 * (0, 100), (100, 0), (0, -100) and (-100, 0), turned 0, -90, -180 and -270 degrees.
 */
using UnityEngine;
namespace Vellatix {
  public class GUIListRound : GUIList {
    public float radius;
    protected override void UpdateElementsPosition( UnityEngine.Transform[] list)
    {
      for ( int index = 0; index < list.Length; ++index )
      {
        UnityEngine.Transform transform = list[ index];
        float num1 = (float) index / (float) list.Length;
        float num2 = 6.28318548f * num1;
        Vector3 zero1 = Vector3.zero;
        Vector3 zero2 = Vector3.zero;
        float num3 = Mathf.Sin( num2);
        float num4 = Mathf.Cos( num2);
        zero1.x = num3 * this.radius;
        zero1.y = num4 * this.radius;
        zero2.z = -360f * num1;
        transform.localPosition = zero1;
        transform.localEulerAngles = zero2;
      }
    }
  }
}
