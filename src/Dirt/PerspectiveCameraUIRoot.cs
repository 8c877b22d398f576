/*
 * Scales this object uniformly to match what a perspective camera sees at its distance, on Start
 * and whenever Reset is called, in edit mode too.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    [ExecuteInEditMode]
    public class PerspectiveCameraUIRoot : MonoBehaviour
    {
        public Camera camera;

        void Start()
        {
            Reset();
        }

        public void Reset()
        {
            float distance = Vector3.Distance(camera.transform.position, transform.position);
            float halfFov = camera.fieldOfView * 0.5f;
            // Gives half the visible height at that distance. For example, distance 10 with a 60°
            // field of view gives 10 × tan 30° ≈ 5.77, which becomes the scale on every axis.
            float size = distance * Mathf.Tan(halfFov * Mathf.Deg2Rad);

            transform.localScale = Vector3.one * size;
        }
    }
}
