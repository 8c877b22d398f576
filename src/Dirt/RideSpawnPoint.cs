/*
 * On Awake, sets layer 16 through SetChildrenLayer and removes this object's collider, if it has
 * one.
 */
using UnityEngine;

namespace Vellatix.Dirt {
public class RideSpawnPoint : MonoBehaviour {
    void Awake() {
        gameObject.SetChildrenLayer(16);

        if (GetComponent<Collider>() != null) {
            Destroy(GetComponent<Collider>());
        }
    }
}
}
