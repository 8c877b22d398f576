/*
 * Moves _followRoot to the player's rider each LateUpdate; while the unit has no rider it stays at
 * the last known position, which is the origin until a rider has been seen.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    public class GUI3DRidePlayer : GUIItemView
    {
        [SerializeField]
        Transform _followRoot;

        Vector3 _position;

        #region Properties
        public IRidePlayer player { get { return GetItem<IRidePlayer>(); } }
        #endregion

        #region MonoBehaviour
        void LateUpdate()
        {
            if (player.unit.rider != null)
            {
                _position = player.unit.rider.transform.position;
            }
            _followRoot.position = _position;
        }
        #endregion
    }
}
