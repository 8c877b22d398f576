/*
 * Holds the transforms used as look-at, body, hand, foot and knee targets for the rider's IK.
 */
using UnityEngine;

namespace Vellatix.Dirt {
public class BikeIK : MonoBehaviour {
    public Transform lookAt;
    public Transform body;
    public Transform leftHand;
    public Transform rightHand;
    public Transform rightFoot;
    public Transform leftFoot;
    public Transform leftKnee;
    public Transform rightKnee;
}
}
