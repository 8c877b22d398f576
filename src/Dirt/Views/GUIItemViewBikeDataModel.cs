/*
 * Builds a display model of the bound bike under a given point. CheckModel rebuilds only when the
 * bound data differs from the data last built. RecreateModel clears the old model, clones the
 * prefab, reconstructs it from the data, then moves it under the point with unit scale and the
 * point's layer.
 */
using UnityEngine;

namespace Vellatix.Dirt.Views {
	public class GUIItemViewBikeDataModel : GUIItemView {
		
		public Transform point;
		public GameObject prefab;

		BikeData _currentData;
		GameObject _currentModel;

		public BikeData bikeData { get { return this.GetItem<BikeData>(); } }

		public override bool sourceEnabled { get { return true; } }

		public void CheckModel() {
			if(_currentData != bikeData) {
				_currentData = bikeData;
				RecreateModel();
			}
		}

		public void RecreateModel() {
			ClearModel();
			// With no bound data, the old model is cleared and nothing replaces it.
			if(bikeData != null) {
				// Create bike model
				var bikeModel = ObjectUtils.Clone(prefab);
				bikeModel.transform.parent = this.transform;

				var bikeConstructor = bikeModel.GetComponent<BikeConstructor>();
				bikeConstructor.Reconstruct(bikeData);

				bikeModel.transform.parent = point;
				// The wheel-based position reset runs after reparenting, so the offset is relative
				// to the point.
				BikeUtils.ResetBikeLocalPositionByWheels(bikeModel.transform);

				bikeModel.transform.localScale = Vector3.one;

				GameObjectUtils.SetChildrenLayer(bikeModel, point.gameObject.layer, false);
				_currentModel = bikeModel;
				_currentData = bikeData;
			}
		}

		public void ClearModel() {
			if(_currentModel != null) {
				ObjectUtils.DestroySelf(_currentModel);
			}
			// Clearing _currentData makes the next CheckModel rebuild even for the same data.
			_currentData = null;
		}
	}
}
