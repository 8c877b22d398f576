/*
 * Switches dirt overlay meshes on a bike on or off. After each bike reconstruction it collects the
 * models that have a renderer and a name starting with `modelsKey`, then gives each a
 * MaterialInstance. Their renderer state follows `dirtEnabled`, which uses `dirtEnabledDefault`
 * until it is assigned.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Vellatix.Dirt {
public class BikeDirt : MonoBehaviour {
    public string modelsKey = "dirt";
    private List<BikePartModel> _dirtModels = new List<BikePartModel>();

    public bool dirtEnabledDefault = false;
    private bool? _dirtEnabled;

    private BikeConstructor _bike;

    public bool dirtEnabled {
        get { return !_dirtEnabled.HasValue ? dirtEnabledDefault : _dirtEnabled.Value; }
        set {
            _dirtEnabled = value;
            // Setting the value also applies it to the models found at the last reconstruction.
            UpdateDirtEnbaled();
        }
    }

    public IList<BikePartModel> dirtModels { get { return _dirtModels; } }

    private void Awake() {
        _bike = GetComponent<BikeConstructor>();
    }

    private void OnEnable() {
        _bike.reconstructed += OnReconstructed;
    }

    private void OnDisable() {
        _bike.reconstructed -= OnReconstructed;
    }

    private void OnReconstructed() {
        ArrayUtils.SetItems(_dirtModels, _bike.models.Where(m => {
            return m.hasRenderer && m.name.StartsWith(modelsKey);
        }));
        _dirtModels.ForEach(m => {
            GameObjectUtils.GetComponent<MaterialInstance>(m.gameObject, true);
        });
        // Reapplied because reconstruction replaces the model list.
        UpdateDirtEnbaled();
    }

    public void UpdateDirtEnbaled() {
        _dirtModels.ForEach(m => {
            m.modelRenderer.enabled = dirtEnabled;
        });
    }
}
}
