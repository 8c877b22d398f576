/*
 * Backs a preview of a player's bike and rider for data binding. SetPlayerData stores the data and
 * notifies bindings. Show builds the unit from that data and places the bike and rider at their
 * anchor points. The camera renders into a texture given through Init. Hide clears the built unit,
 * while Clear only drops the data.
 */
using Vellatix.Binding;
using UnityEngine;

namespace Vellatix.Dirt
{
    public class RideUnitLoading : DataSource
    {
        public Transform bikePoint, riderPoint;
        public RideUnit unit;
        public Camera camera;

        RidePlayerData _playerData;
        RenderTexture _cameraTexture;

        public RidePlayerData playerData
        {
            get { return _playerData; }
        }

        public bool hasPlayerData
        {
            get { return playerData != null; }
        }

        public RenderTexture cameraTexture
        {
            get { return _cameraTexture; }
        }

        public void Init(RenderTexture cameraTexture)
        {
            _cameraTexture = cameraTexture;

            camera.targetTexture = _cameraTexture;
            // Called after the texture is assigned so the camera's aspect is recomputed.
            camera.ResetAspect();
        }

        //
        // STATES
        //

        public void SetPlayerData(RidePlayerData player)
        {
            _playerData = player;
            OnDataChanged();
        }

        public void Show()
        {
            // Without player data, Show does nothing.
            if (_playerData != null)
            {
                unit.Init(playerData.bikeData, playerData.riderData);
                unit.RecreateUnit();

                // Moves the bike under bikePoint and positions it by its wheels. It then resets
                // the bike's scale to 1 and gives its children bikePoint's layer.
                if (bikePoint != null)
                {
                    unit.bike.transform.parent = bikePoint;
                    BikeUtils.ResetBikeLocalPositionByWheels(unit.bike.transform);
                    unit.bike.transform.localScale = Vector3.one;

                    // CHANGE LAYER
                    GameObjectUtils.SetChildrenLayer(unit.bike.gameObject, bikePoint.gameObject.layer, false);
                }

                if (riderPoint != null)
                {
                    TransformUtils.ResetPRS(unit.rider.transform, riderPoint);
                }
            }
        }

        public void Hide()
        {
            unit.Clear();
        }

        public void PlayUnitAnimation()
        {
            if (unit.rider == null)
            {
                Debug.LogWarning("No rider");
                return;
            }

            Animator anim = unit.rider.GetComponent<Animator>();

            // The rider's Animator chooses the profile animation from this index when the trigger
            // fires.
            int animIndex = _playerData.profileAnimationInfo.animationIndex;
            anim.SetInteger("ProfileAnimationIndex", animIndex);
            anim.SetTrigger("PlayProfileAnimation");
        }

        public void Clear()
        {
            SetPlayerData(null);
        }
    }
}
