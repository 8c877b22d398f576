/*
 * Makes this object's Light take on the settings of another Light, and applies runtimeLight at
 * Start when it is set. SetLight copies through CopyComponentFrom, leaving out alreadyLightmapped,
 * cookie and enabled, and remembers the source in currentLight.
 */
namespace Vellatix.Dirt
{
    using UnityEngine;

    [RequireComponent( typeof( Light ) )]
    public class TrackSun : MonoBehaviour
    {
        public Light runtimeLight;
        public bool debug;

        [HideInInspector]
        public Light currentLight;

        private void Start()
        {
            if ( runtimeLight != null )
            {
                SetLight( runtimeLight );
            }
        }

        public void SetLight( Light light )
        {
            var current = GetComponent<Light>();
            current.CopyComponentFrom( light, debug, "alreadyLightmapped", "cookie", "enabled" );
            currentLight = light;
        }
    }
}
