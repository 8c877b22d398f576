/*
 * Base for camera modes. Each subclass writes its targets into a SmoothCamera when UpdateCamera is
 * called, with an FOV the inspector limits to 1–179.
 */
using System;
using UnityEngine;

namespace Vellatix.Dirt
{
    public abstract class CameraMode : MonoBehaviour
    {
        [Range(1, 179)]
        public float fov;

        public bool immediateUpdate;

        public abstract void UpdateCamera(SmoothCamera camera);
    }
}
