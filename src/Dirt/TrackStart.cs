/*
 * Holds the scene points for spawning players, starting the ride and placing the camera.
 */
namespace Vellatix.Dirt
{
    using UnityEngine;

    public class TrackStart : MonoBehaviour
    {
        public Transform playersSpawnPoint;
        public Transform rideStartPoint;
        public Transform cameraStartPoint;
    }
}
