/*
 * Abstract source of the ride time, read as a double through timer.
 */
using UnityEngine;

namespace Vellatix.Dirt {
public abstract class RideTimer : MonoBehaviour {
    public abstract double timer { get; }
}
}
