/*
 * Static registry of requested scene layers and of layer components. The current layer is the
 * highest requested layer, or int.MinValue when none is requested. Adding or removing a layer
 * recomputes it, and only when the value changes does every component get checked and the changed
 * event fire. A newly registered component is checked at once against the current layer.
 */
using System.Collections.Generic;
using System.Linq;

namespace Vellatix.Dirt {
	public class SceneLayerManager {
		public static event System.Action changed;

		static HashSet<SceneLayerComponent> _components = new HashSet<SceneLayerComponent>();
		static int _currentLayer = int.MinValue;
		/// <summary>
		/// Requests may repeat, so a layer added twice stays in force until it has been removed
		/// twice.
		/// </summary>
		static List<int> _layers = new List<int>();

		public static int currentLayer {
			get { return _currentLayer; }
		}

		// -------------------- ADD_COMPONENT --------------------
		public static void AddComponent(SceneLayerComponent component) {
			_components.Add(component);
			CheckComponentActive(component);
		}

		// -------------------- REMOVE_COMPONENT --------------------
		public static void RemoveComponent(SceneLayerComponent component) {
			_components.Remove(component);
		}

		// -------------------- CHECK_COMPONENT_ACTIVE --------------------
		public static void CheckComponentActive(SceneLayerComponent component) {
			component.CheckLayer(_currentLayer);
		}

		// -------------------- UPDATE_COMPONENTS --------------------
		public static void UpdateComponents() {
			_components.ForEach(CheckComponentActive);
		}

		// -------------------- UPDATE_SETTINGS --------------------
		public static void UpdateSettings() {
			// Example: requests {2, 7, 7} give 7; removing one 7 keeps 7, removing the second
			// gives 2, and removing 2 gives int.MinValue.
			int n = int.MinValue;
			if (_layers.Any()) {
				n = _layers.Max();
			}

			if (n != _currentLayer) {
				_currentLayer = n;
				UpdateComponents();
				CommonUtils.SafeInvoke(changed);
			}
		}

		// -------------------- ADD_LAYER --------------------
		public static void AddLayer(int layer) {
			_layers.Add(layer);
			UpdateSettings();
		}

		// -------------------- REMOVE_LAYER --------------------
		public static void RemoveLayer(int layer) {
			_layers.Remove(layer);
			UpdateSettings();
		}
	}
}
