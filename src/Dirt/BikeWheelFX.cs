/*
 * Switches a wheel's dirt effect to match the surface it touches. Awake builds one WheelDirt
 * instance per materials entry of the scene's RideSceneFX module under a "Dirt" root, and indexes
 * each instance by every material the entry lists. Each frame, Update reads the wheel's last
 * collision and takes the shared material of the nearest Renderer up that object's hierarchy. It
 * then enables the matching dirt and disables the previous one. Callers can pin a material with
 * SetActiveDirt(Material), which stops the per-frame check until ResetActiveDirt turns it back on.
 */
using System.Collections.Generic;

using UnityEngine;

namespace Vellatix.Dirt
{
    public class BikeWheelFX : MonoBehaviour
    {
        RideSceneFX _module;

        BikePhysicalWheel _wheel;
        Collider _wheelCollider;

        Transform _dirtRoot;

        /// <summary>
        /// The one dirt instance currently enabled, or null; SetActiveDirt(WheelDirt) keeps it the
        /// sole enabled instance.
        /// </summary>
        WheelDirt _activeDirt;

        /// <summary>
        /// Caches the last collided object and its Renderer, so GetComponentInParent runs only when
        /// the contact object changes.
        /// </summary>
        GameObject _lastCollisionGO;
        Renderer _lastCollisionRenderer;

        readonly Dictionary<Material, WheelDirt> _dirtByMaterial = new Dictionary<Material, WheelDirt>();
        readonly List<WheelDirt> _dirtList = new List<WheelDirt>();

        /// <summary>
        /// Cleared by the public SetActiveDirt(Material) and set again by ResetActiveDirt; while
        /// false, Update leaves the chosen dirt alone.
        /// </summary>
        bool _autoCheckDirt = true;

        Material _contactMaterial;

        #region prorperties
        public BikePhysicalWheel bikeWheel { get { return _wheel; } }
        public Material contactMaterial { get { return _contactMaterial; } }
        #endregion

        #region MonoBehaviour

        void Awake()
        {
            var ride = Ride.instance;
            if (ride == null)
            {
                Debug.LogWarning("No ride");
                // Disabling stops Update, which would otherwise use the unassigned _dirtRoot and
                // _wheel.
                enabled = false;
                return;
            }

            _module = ride.GetComponentInChildren<RideSceneFX>();
            if (_module == null)
            {
                Debug.LogWarning("No FX module");
                enabled = false;
                return;
            }

            _wheel = GetComponent<BikePhysicalWheel>();
            _wheelCollider = _wheel.GetComponent<Collider>();

            // create decals
            _dirtRoot = new GameObject("Dirt").transform;
            _dirtRoot.ResetPRS(transform);

            InitDirt();
        }

        void Die()
        {
            Destroy(this);
        }

        void Update()
        {
            // Reapplies a fixed world rotation every frame, so the dirt root keeps the same
            // orientation however the wheel turns.
            _dirtRoot.eulerAngles = new Vector3(-10f, 180f, 0f);

            if (_autoCheckDirt)
                UpdateDirt();
        }
        #endregion

        public void UpdateDirt()
        {
            _contactMaterial = GetCollisionMaterial();
            SetActiveDirt(GetCollisionDirt(_contactMaterial));
        }

        Material GetCollisionMaterial()
        {
            var collision = _wheel.lastCollision;

            // With no contact, both cache fields are cleared, so the next contact looks its
            // Renderer up again, even if it is the same object.
            if (collision == null || collision.gameObject == null)
            {
                _lastCollisionGO = null;
                _lastCollisionRenderer = null;
                return null;
            }

            if (_lastCollisionGO != collision.gameObject)
            {
                _lastCollisionGO = collision.gameObject;
                 _lastCollisionRenderer = _lastCollisionGO.GetComponentInParent<Renderer>();
            }

            if (_lastCollisionRenderer != null)
                return _lastCollisionRenderer.sharedMaterial;

            return null;
        }

        WheelDirt GetCollisionDirt(Material material)
        {
            // A null material gives no dirt without touching the dictionary.
            return material == null ? null : _dirtByMaterial.GetValue(material);
        }

        void ClearDirtList()
        {
            foreach (var d in _dirtList)
            {
                if (d != null)
                {
                    d.gameObject.ChangeActive(false);
                    Destroy(d.gameObject);
                }
            }

            _dirtList.Clear();
            _dirtByMaterial.Clear();
            _activeDirt = null;
        }

        void InitDirt()
        {
            // Destroys any earlier instances first, so rebuilding starts from empty lists.
            ClearDirtList();

            var ride = Ride.instance;
            if (ride == null)
            {
                Debug.LogWarning("No ride");
                return;
            }

            var module = ride.GetComponentInChildren<RideSceneFX>();
            if (module == null)
            {
                Debug.LogWarning("No FX module");
                return;
            }
            
            var dyn = GetComponentInParent<IBikeDynamic>();
            // Chooses the front or rear prefab of each entry by comparing this wheel with the
            // bike's front wheel.
            var isFront = dyn.frontWheel == _wheel;

            foreach (var md in module.materialsData)
            {
                var prefab = isFront ? md.frontWheelDirt : md.rearWheelDirt;
                var d = prefab.Clone().GetComponent<WheelDirt>();
                d.transform.ResetPRS(_dirtRoot);

                d.SetWheel(_wheel);

                _dirtList.Add(d);
                foreach (var m in md.materials)
                    _dirtByMaterial.Add(m, d);
            }
        }

        public void SetActiveDirt(Material materail)
        {
            _contactMaterial = materail;
            // Resolves to the private WheelDirt overload, then turns off the per-frame check so
            // Update does not override this choice.
            SetActiveDirt(GetCollisionDirt(materail));
            _autoCheckDirt = false;
        }

        void SetActiveDirt(WheelDirt dirt)
        {
            // The same instance, including null to null, leaves nothing to toggle.
            if (dirt == _activeDirt)
                return;

            if (_activeDirt != null)
                _activeDirt.ChangeEnable(false);

            if (dirt != null)
                dirt.ChangeEnable(true);

            _activeDirt = dirt;
        }

        public void ResetActiveDirt()
        {
            _autoCheckDirt = true;
            UpdateDirt();
        }
    }
}
