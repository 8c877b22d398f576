/*
 * An empty MonoBehaviour with no fields or behavior of its own.
 */
using UnityEngine;

namespace Vellatix.Dirt {
    public class GUIFormSceneLayer : MonoBehaviour {

    }
}
