/*
 * Keeps this UI object over a 3D target on screen. While a target is set, the component is enabled
 * and hooks Camera.onPreCull. Before each camera culls, if that camera renders the target's layer,
 * the target is projected to the screen and back through the camera that renders this object's
 * layer.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
  public class SetScreenPositionFrom3D : MonoBehaviour
  {
    [SerializeField]
    private Transform _target;
    private Camera _camera;

    private void Awake()
    {
      this.enabled = this._target != null;
    }

    public Transform target
    {
      get
      {
        return this._target;
      }
      set
      {
        this._target = value;
        this.enabled = this._target != null;
      }
    }

    private void OnEnable()
    {
      this._camera = NGUITools.FindCameraForLayer(this.gameObject.layer);
      Camera.onPreCull += new Camera.CameraCallback(this.OnPreCameraCull);
    }

    private void OnDisable()
    {
      Camera.onPreCull -= new Camera.CameraCallback(this.OnPreCameraCull);
    }

    public void UpdatePosition(Camera worldCamera, Camera uiCamera)
    {
      Vector3 screenPoint = worldCamera.WorldToScreenPoint(this._target.position);
      // Clearing z unprojects the point at zero depth from the UI camera.
      screenPoint.z = 0.0f;
      Vector3 position = uiCamera.ScreenToWorldPoint(screenPoint);
      this.transform.position = position;
    }

    private void OnPreCameraCull(Camera cam)
    {
      if (this._target == null || this._camera == null || !GameObjectUtils.InLayer(this._target.gameObject, (LayerMask) cam.cullingMask))
        return;
      this.UpdatePosition(cam, this._camera);
    }
  }
}
