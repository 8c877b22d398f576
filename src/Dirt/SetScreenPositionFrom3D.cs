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
      this.enabled = (UnityEngine.Object) this._target != (UnityEngine.Object) null;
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
        this.enabled = (UnityEngine.Object) this._target != (UnityEngine.Object) null;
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
      Vector3 vector3 = worldCamera.WorldToScreenPoint(this._target.position);
      vector3.z = 0.0f;
      Vector3 position = uiCamera.ScreenToWorldPoint(vector3);
      this.transform.position = position;
    }

    private void OnPreCameraCull(Camera cam)
    {
      if ((UnityEngine.Object) this._target == (UnityEngine.Object) null || (UnityEngine.Object) this._camera == (UnityEngine.Object) null || !GameObjectUtils.InLayer(this._target.gameObject, (LayerMask) cam.cullingMask))
        return;
      this.UpdatePosition(cam, this._camera);
    }
  }
}
