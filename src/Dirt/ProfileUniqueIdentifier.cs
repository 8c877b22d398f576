/*
 * Supplies Profile with its identifier and default name. The base class reports ready at once, but
 * GetIdentifier throws, so a subclass must override it. Genereate returns a new random GUID string
 * on each call.
 */
using UnityEngine;
using System;

namespace Vellatix.Dirt {
    public class ProfileUniqueIdentifier : MonoBehaviour {
        public virtual bool CanGetIdientifier() {
            return true;
        }

        public virtual string GetIdentifier() {
            throw new NotImplementedException();
        }

        public virtual string GetDefaultName() {
            return SystemInfo.deviceModel;
        }

        public static string Genereate() {
            return Guid.NewGuid().ToString();
        }
    }
}
