/*
 * Item view for a main hangar menu point; it exposes the point's menu element info and whether the
 * hangar camera's nearest point is this one. While enabled it refreshes on every
 * nearestPointChanged event, so focus-based bindings follow the camera. SetFocus asks the point to
 * move the camera onto itself.
 */
namespace Vellatix.Dirt
{
    public class GUIItemViewHangarMenuPoint : GUIItemViewHangarPoint
    {
        public HangarMenuPoint menuPoint
        {
            get { return GetItem<HangarMenuPoint>(); }
        }

        public GUIFrameMenuElementInfo menuElementInfo
        {
            get { return menuPoint.menuElementInfo; }
        }

        public bool menuElementEnabled
        {
            get { return menuElementInfo.enabled; }
        }

        public bool inFocus
        {
            // Compares references, so this is false when the camera has no nearest point or is
            // nearest to another point.
            get { return HangarMenu.instance.camera.nearestPoint == menuPoint; }
        }

        private void OnEnable()
        {
            HangarMenuCamera.nearestPointChanged += OnBehaviourUpdated;
        }

        private void OnDisable()
        {
            HangarMenuCamera.nearestPointChanged -= OnBehaviourUpdated;
        }

        public void SetFocus()
        {
            menuPoint.UseCameraFocus();
        }
    }
}
