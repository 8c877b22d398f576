/*
 * Maps materials to lightmap scale values and uses defaultScale for any material not listed.
 */
namespace Vellatix.Dirt
{
    using System;
    using UnityEngine;

    public class TrackLightmapScaleSettings : MonoBehaviour
    {
        [Serializable]
        public class MaterialScale
        {
            public Material material;
            public float scale;
        }

        public MaterialScale[] materials;
        public float defaultScale = 1.0f;

        public float GetScale( Material material )
        {
            foreach ( var mtl in materials )
            {
                // Null entries never match, and the first matching entry wins when a material
                // appears twice.
                if ( mtl.material != null && mtl.material == material )
                {
                    return mtl.scale;
                }
            }

            return defaultScale;
        }
    }
}
