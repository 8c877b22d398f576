/*
 * Asset holding wheel dirt settings. For each group of materials it stores the front and rear
 * wheel dirt prefabs and a unit dirt value per speed, and it also holds the colour used for unit
 * dirt.
 */
using System;
using UnityEngine;

namespace Vellatix.Dirt
{
    public class RideFXData : ScriptableObject
    {
        [Serializable]
        public class MaterialData
        {
            [NotNullField, NotEmptyFiled]
            public Material[] materials;

            [NotNullField]
            public GameObject frontWheelDirt;

            [NotNullField]
            public GameObject rearWheelDirt;

            public float unitDirtValuePerSpeed = 0;
        }

        [NotNullField]
        public MaterialData[] wheelsDirtData;

        public Color unitDirtColor = Color.grey;
    }
}
