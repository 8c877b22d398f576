using UnityEngine;

namespace Vellatix.Dirt
{
    /// <summary>
    /// CustomizationBase define specific behaviour on any customization scene where GUI-Customization modules exists
	/// All customization scenes must use GameSceneCustomization scene hierarchy template 	
    /// </summary>
    public class CustomizationBase : MonoBehaviour
    {
        CustomizationCameraPoint[] _points;

        void Awake()
        {
            _points = GetComponentsInChildren<CustomizationCameraPoint>();
            Init();
        }

        protected virtual void Init()
        {
        }
    }
}
