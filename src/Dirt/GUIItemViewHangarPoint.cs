/*
 * Item view for a hangar point; it gives the UI the point's menu anchor transform and an action
 * that moves the camera to the point.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    public class GUIItemViewHangarPoint : GUIItemView
    {
        public HangarPoint hangarPoint
        {
            get { return GetItem<HangarPoint>(); }
        }

        public Transform menuPointTransform
        {
            get
            {
                // Read straight from the point each time, with no null check here.
                return hangarPoint.menuPoint;
            }
        }

        public void UseCameraPoint()
        {
            hangarPoint.UseCameraPoint();
        }
    }
}
