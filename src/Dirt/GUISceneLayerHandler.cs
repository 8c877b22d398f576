/*
 * Keeps the UIPanels of shown popups, frames and contexts enabled only while their depth reaches
 * the current scene layer, and asks SceneLayerManager to raise the layer for shown items that hold
 * a background. A show event registers the item's panels and adds its layer. A hide event
 * re-enables the panels, drops them and removes the layer. When the manager reports a layer
 * change, every registered panel is checked again. Each item's layer is worked out once and
 * cached, so the add and the later remove use the same number.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Vellatix.Dirt {
	public class GUISceneLayerHandler : MonoBehaviour {
		/// <summary>
		/// Local context targets that count as backgrounds: an item whose active
		/// GUIViewLocalContext points at one of these takes the depth of that context's panel as
		/// its scene layer.
		/// </summary>
		[NotNullField] public GUILocalContextInfo[] backgrounds;

		/// <summary>
		/// Layer cache per item; a null value records that the item has no background, so the
		/// search is not repeated and later changes to the item's children are not seen.
		/// </summary>
		Dictionary<DBItem, int?> _guiLayers = new Dictionary<DBItem, int?>();
		/// <summary>
		/// Panels whose enabled state follows the layer; each show appends the item's panels and
		/// each hide removes one occurrence of each.
		/// </summary>
		List<UIPanel> _uiPanels = new List<UIPanel>();

		#region Mono

		// -------------------- ON_ENABLE --------------------
		void OnEnable() {
			// Subscribed only while this component is enabled, so shows and hides that happen
			// while it is disabled are never tracked.
			GUIModule<GUIPopupInfo>.afterShow += OnAfterShowPopup;
			GUIModule<GUIPopupInfo>.beforeHide += OnBeforeHidePopup;
			GUIModule<GUIFrameInfo>.afterShow += OnAfterShowFrame;
			GUIModule<GUIFrameInfo>.beforeHide += OnBeforeHideFrame;
			GUIModule<GUIContextInfo>.afterShow += OnAfterShowContext;
			GUIModule<GUIContextInfo>.beforeHide += OnBeforeHideContext;

			SceneLayerManager.changed += OnSceneLayerChanged;
		}

		// -------------------- ON_DISABLE --------------------
		void OnDisable() {
			GUIModule<GUIPopupInfo>.afterShow -= OnAfterShowPopup;
			GUIModule<GUIPopupInfo>.beforeHide -= OnBeforeHidePopup;
			GUIModule<GUIFrameInfo>.afterShow -= OnAfterShowFrame;
			GUIModule<GUIFrameInfo>.beforeHide -= OnBeforeHideFrame;
			GUIModule<GUIContextInfo>.afterShow -= OnAfterShowContext;
			GUIModule<GUIContextInfo>.beforeHide -= OnBeforeHideContext;

			SceneLayerManager.changed -= OnSceneLayerChanged;
		}

		#endregion

		#region Event handlers

		// -------------------- ON_AFTER_SHOW_POPUP --------------------
		void OnAfterShowPopup(GUIPopupInfo popupInfo) {
			// Each handler looks up the live GameObject for the shown item through its module's
			// instance, then hands it to the shared add or remove path.
			GameObject go = GUIPopups.instance.GetComponent(popupInfo).gameObject;
			AddGO(popupInfo, go);
		}

		// -------------------- ON_BEFORE_HIDE_POPUP --------------------
		void OnBeforeHidePopup(GUIPopupInfo popupInfo) {
			GameObject go = GUIPopups.instance.GetComponent(popupInfo).gameObject;
			RemoveGO(popupInfo, go);
		}

		// -------------------- ON_AFTER_SHOW_FRAME --------------------
		void OnAfterShowFrame(GUIFrameInfo frameInfo) {
			GameObject go = GUIFrames.instance.GetComponent(frameInfo).gameObject;
			AddGO(frameInfo, go);
		}

		// -------------------- ON_BEFORE_HIDE_FRAME --------------------
		void OnBeforeHideFrame(GUIFrameInfo frameInfo) {
			GameObject go = GUIFrames.instance.GetComponent(frameInfo).gameObject;
			RemoveGO(frameInfo, go);
		}

		// -------------------- ON_AFTER_SHOW_CONTEXT --------------------
		void OnAfterShowContext(GUIContextInfo contextInfo) {
			GameObject go = GUIContexts.instance.GetComponent(contextInfo).gameObject;
			AddGO(contextInfo, go);
		}

		// -------------------- ON_BEFORE_HIDE_CONTEXT --------------------
		void OnBeforeHideContext(GUIContextInfo contextInfo) {
			GameObject go = GUIContexts.instance.GetComponent(contextInfo).gameObject;
			RemoveGO(contextInfo, go);
		}

		#endregion

		#region Panels

		// -------------------- ADD_GO --------------------
		void AddGO(DBItem item, GameObject go) {
			// Panels are registered before the layer is added, so the changed event that AddLayer
			// may raise already covers them.
			AddPanels(go);

			int? layer = GetItemLayer(item, go);
			if (layer.HasValue) {
				SceneLayerManager.AddLayer(layer.Value);
			}
		}

		// -------------------- REMOVE_GO --------------------
		void RemoveGO(DBItem item, GameObject go) {
			// Panels are released and re-enabled before the layer is removed, so they are not
			// touched by the change this removal may cause.
			RemovePanels(go);

			int? layer = GetItemLayer(item, go);
			if (layer.HasValue) {
				SceneLayerManager.RemoveLayer(layer.Value);
			}
		}

		// -------------------- ADD_PANELS --------------------
		void AddPanels(GameObject go) {
			// Passing true includes panels under inactive children, so panels that become active
			// later are already controlled.
			foreach (UIPanel p in go.GetComponentsInChildren<UIPanel>(true)) {
				p.enabled = CanShowPanel(p);
				_uiPanels.Add(p);
			}
		}

		// -------------------- REMOVE_PANELS --------------------
		void RemovePanels(GameObject go) {
			foreach (UIPanel p in go.GetComponentsInChildren<UIPanel>(true)) {
				// A released panel is left enabled whatever its depth, returning it to its default
				// state.
				p.enabled = true;
				_uiPanels.Remove(p);
			}
		}

		// -------------------- ON_SCENE_LAYER_CHANGED --------------------
		void OnSceneLayerChanged() {
			foreach (UIPanel p in _uiPanels) {
				p.enabled = CanShowPanel(p);
			}
		}

		// -------------------- CAN_SHOW_PANEL --------------------
		bool CanShowPanel(UIPanel panel) {
			// Example: with current layer 10 a panel of depth 5 is disabled and one of depth 10
			// stays enabled; with no layers requested the layer is int.MinValue and every panel
			// shows.
			return panel.depth >= SceneLayerManager.currentLayer;
		}

		#endregion

		#region Utils

		// -------------------- CHECK_BACKGROUND --------------------
		bool CheckBackground(GameObject go, out int layer) {
			layer = 0;

			// Without an argument GetComponentsInChildren skips inactive objects; the first active
			// context whose target is a background and which has a parent panel decides the layer.
			foreach (GUIViewLocalContext context in go.GetComponentsInChildren<GUIViewLocalContext>()) {
				if (!context.gameObject.activeSelf) continue;
				if (!backgrounds.Contains(context.target)) continue;

				// The layer is the depth of the nearest UIPanel on the context or above it; a
				// context with no panel is passed over.
				UIPanel panel = context.GetComponentInParent<UIPanel>();
				if (panel == null) continue;

				layer = panel.depth;
				return true;
			}

			return false;
		}

		// -------------------- GET_ITEM_LAYER --------------------
		int? GetItemLayer(DBItem item, GameObject go) {
			int? layer;
			// On a cache miss the background search runs and its result, value or null, is stored
			// before returning.
			if (!_guiLayers.TryGetValue(item, out layer)) {
				int l;
				if (CheckBackground(go, out l)) {
					layer = l;
				}
				_guiLayers.Add(item, layer);
			}
			return layer;
		}

		#endregion
	}
}
