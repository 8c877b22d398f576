/*
 * In edit mode, while a points source is set, forces the Animator to evaluate every frame so that
 * its layer-0 IK pass runs the rider IK against that source and then clears it.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
  [ExecuteInEditMode(), RequireComponent(typeof(RiderIK), typeof(Animator))]
  public class EditorRiderIK : MonoBehaviour
  {
    public Transform pointsSource;

    private void Update()
    {
      if (pointsSource != null)
      {
        var animator = GetComponent<Animator>();
        animator.Update(0.0f);
      }
    }

    private void OnAnimatorIK(int layer)
    {
      if (layer == 0)
      {
        var ik = GetComponent<RiderIK>();
        ik.Init(pointsSource);
        ik.UpdateIK();
        ik.Clear();
      }
    }
  }
}
