/*
 * Base for lockers that report progress toward a lock condition for a database item.
 */
using UnityEngine;

namespace Vellatix.Dirt {
    public abstract class ProfileLocker : MonoBehaviour {
        public virtual System.Type GetTargetType() {
            return typeof(DBItem);
        }

        public abstract int GetCurrentProgress(DBItem item);
    }
}
