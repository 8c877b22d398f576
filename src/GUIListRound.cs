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
        float fraction = (float) index / (float) list.Length;
        float angle = 2f * Mathf.PI * fraction;
        Vector3 position = Vector3.zero;
        Vector3 eulerAngles = Vector3.zero;
        position.x = Mathf.Sin( angle) * this.radius;
        position.y = Mathf.Cos( angle) * this.radius;
        eulerAngles.z = -360f * fraction;
        transform.localPosition = position;
        transform.localEulerAngles = eulerAngles;
      }
    }
  }
}
