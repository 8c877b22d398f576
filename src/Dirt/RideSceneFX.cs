/*
 * When the current scene is a ride scene, loads its FX data. It then indexes the wheel-dirt
 * entries both as a list and by each ground material, for lookup by wheel effects. When a player's
 * bike is created, it calls GetComponent<BikeWheelFX>(true) on the bike's front and rear wheel
 * objects.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

namespace Vellatix.Dirt
{
    public class RideSceneFX : MonoBehaviour
    {
        private RideFXData _fxData;
        private List<RideFXData.MaterialData> _wheelMaterials = new List<RideFXData.MaterialData>();
        private Dictionary<Material, RideFXData.MaterialData> _dirtDataByMaterials = new Dictionary<Material, RideFXData.MaterialData>();

        static RideSceneInfo GetSceneInfo()
        {
            return Scenes.instance.currentScene as RideSceneInfo;
        }

        public ICollection<Material> groundMaterials
        {
            get { return _dirtDataByMaterials.Keys; }
        }

        public ICollection<RideFXData.MaterialData> materialsData
        {
            get { return _wheelMaterials; }
        }

        public RideFXData fxData
        {
            get { return _fxData; }
        }

        void Awake()
        {
            RideSceneInfo sceneInfo = GetSceneInfo();
            // Outside a ride scene, the FX data stays null and both collections stay empty.
            if (sceneInfo == null)
                return;

            _fxData = sceneInfo.Load<RideFXData>("FX");

            foreach (RideFXData.MaterialData materialData in _fxData.wheelsDirtData)
            {
                _wheelMaterials.Add(materialData);

                foreach (Material mat in materialData.materials)
                {
                    // Each material may belong to only one entry, because Dictionary.Add throws on
                    // a duplicate key.
                    _dirtDataByMaterials.Add(mat, materialData);
                }
            }
        }

        public RideFXData.MaterialData GetDirtData(Material material)
        {
            // Returns null for a null material or for one not listed in any entry.
            return material != null ? _dirtDataByMaterials.GetValue(material, null) : null;
        }

        void OnEnable()
        {
            Ride.playerBikeCreated += OnPlayerBikeCreated;
        }

        void OnDisable()
        {
            Ride.playerBikeCreated -= OnPlayerBikeCreated;
        }

        void OnPlayerBikeCreated(IRidePlayer player)
        {
            IBikeDynamic bike = player.unit.bike.GetComponent<IBikeDynamic>();

            bike.frontWheel.gameObject.GetComponent<BikeWheelFX>(true);
            bike.rearWheel.gameObject.GetComponent<BikeWheelFX>(true);
        }
    }
}
