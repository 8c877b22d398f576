/*
 * Static front door for game-wide popups, shop navigation, effect messages and menu switching,
 * backed by one scene instance whose serialized popup assets every static method reads. Shop
 * requests map a currency to its category, then either open the products popup or scroll an
 * already open one to that category's list item. Effect messages are queued and shown one at a
 * time by a coroutine. While enabled, a profile change refreshes every GUIView under this object,
 * and ShowMenu walks the frame stack back to the hangar start frame before showing the requested
 * menu.
 */
using Vellatix;
using Vellatix.Dirt.Views;
using Vellatix.NGUI;

using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

namespace Vellatix.Dirt {
	public class GUIGame : MonoBehaviour {
		[NotNullField]
		public AudioClip defaultButtonClick;
		
		[Serializable]
		class CurrencyShopData {
			[NotNullField]
			public GameCurrencyInfo currencyInfo;
			[NotNullField]
			public ShopCategoryInfo shopCategory;
		}

		[SerializeField, NotNullField]
		GUIPopupInfo _convertGameResourcePopup;
		[SerializeField, NotNullField]
		GUIPopupInfo _termsOfUseInfo;
		[SerializeField, NotNullField]
		GUIPopupInfo _newAppVersionInfo;
		[SerializeField, NotNullField]
		GUIPopupInfo _commonLockItemsPopup;
		[SerializeField, NotNullField]
		GUIMessage _messagePrefab;
		[SerializeField, NotNullField]
		GUIPopupInfo _helperPopupInfo;
		[SerializeField, NotNullField]
		CurrencyShopData[] _shopCurrencies;
		[SerializeField, NotNullField]
		GUIPopupInfo _shopProductsPopup;
		[SerializeField, NotNullField]
		GUIPopupInfo _confirmActionPopup;
		[SerializeField, NotNullField]
		GUIPopupInfo _warningMessagePopup;

		/// <summary>
		/// Set in Awake through CheckGlobalInstance; every static member dereferences it, so none
		/// may be called before this component has woken.
		/// </summary>
		static GUIGame _instance;

		/// <summary>
		/// Queue of pending effect messages, consumed from the head by C_UpdateMessage.
		/// </summary>
		List<EffectMessageData> _effectMessages = new List<EffectMessageData>();

		/// <summary>
		/// True in any state other than None, so a shop that is still showing or already hiding
		/// also counts.
		/// </summary>
		public static bool shopIsShowing {
			get { return GUIPopups.instance.GetState(_instance._shopProductsPopup) != GUIModuleState.None; }
		}

		void Awake() {
			MonoBehaviourUtils.CheckGlobalInstance(this, ref _instance);
		}

		public static Coroutine ShowConvertGameResource(PaymentData price, Action acceptCallback,
			ShowOptions options)
		{
			return GUIPopups.instance.Show(
				_instance._convertGameResourcePopup,
				options,
				args: new object[] { price, acceptCallback });
		}

		public static void ShowPurchases(GameCurrencyInfo currency) {
			// The first entry whose currency matches wins; a currency with no entry only logs a
			// warning.
			var shop = _instance._shopCurrencies.FirstOrDefault(d => d.currencyInfo == currency);

			if (shop == null) {
				Debug.LogWarningFormat("No shop for currency: {0}", currency);
				return;
			}

			ShowShopProducts(shop.shopCategory);
		}

		public static void ShowShopProducts(ShopCategoryInfo category) {
			var popups = GUIPopups.instance;
			var popupInfo = _instance._shopProductsPopup;

			// An open shop is scrolled to the category instead of being shown a second time.
			if (popups.IsShowed(popupInfo)) {
				SetFocusOnShopProductGroup(category, false);
			} else {
				popups.Show(popupInfo, ShowOptions.None, new object[] { category });
			}
		}

		public static void SetFocusOnShopProductGroup(ShopCategoryInfo category, bool immediate) {
			var popups = GUIPopups.instance;
			var popupInfo = _instance._shopProductsPopup;
			// The cast gives null when the popup has no live form, which ends in a warning.
			var popup = popups.GetComponent(popupInfo) as GUIForm<GUIPopupInfo>;

			if (popup == null) {
				Debug.LogWarning("Popup not showed");
				return;
			}

			FocusOnListItem(popup.gameObject, category, immediate);
		}

		public static void SetPopupState(GUIPopupInfo popupInfo, bool show) {
			SetPopupState(popupInfo, show, false);
		}

		/// <summary>
		/// Show is requested only when the popup is neither Ready nor Showing, and Hide only when
		/// it is neither Hiding nor None, so repeated calls with the same flag do nothing;
		/// immediate picks ForceImmediate over Force.
		/// </summary>
		public static void SetPopupState(GUIPopupInfo popupInfo, bool show, bool immediate) {
			var module = GUIPopups.instance;
			var state = module.GetState(popupInfo);

			if (show) {
				if (state != GUIModuleState.Ready && state != GUIModuleState.Showing) {
					module.Show(popupInfo, options: immediate ? ShowOptions.ForceImmediate : ShowOptions.Force);
				}
			} else {
				if (state != GUIModuleState.Hiding && state != GUIModuleState.None) {
					module.Hide(popupInfo, options: immediate ? ShowOptions.ForceImmediate : ShowOptions.Force);
				}
			}
		}

		public static void FocusOnListItem(GameObject root, object item, bool immediate) {
			var scrollView = root.GetComponentInChildren<UIScrollView>();

			if (scrollView == null) {
				Debug.LogWarning("Popup doesn't have scroll view");
				return;
			}

			// The category view is found by comparing its item with the given object; no match
			// logs a warning and leaves the scroll unchanged.
			var view = scrollView.GetComponentsInChildren<GUIItemViewShopCategoryInfo>().FirstOrDefault(v => v.item == item);
			
			if (view == null) {
				Debug.LogWarningFormat("Popup doesn't have view for item {0}", item);
				return;
			}

			// The view's local position is negated before being passed as the focus offset.
			scrollView.SetPanelFocus(immediate, -view.transform.localPosition, scrollView.restrictWithinPanel, true);
		}
		
		public static void ShowLockers(ILockable target) {
			GUIPopups.instance.Show(_instance._commonLockItemsPopup, options: ShowOptions.Force,
				args: new object[] { target } );
		}

		/// <summary>
		/// Opens the same lock popup as ShowLockers, with the same target.
		/// </summary>
		public static void ShowActiveLocker(ILockable target) {
			ShowLockers(target);
		}

		/// <summary>
		/// A resource with a conversion resource opens the conversion popup with release as the
		/// accept callback; any other opens the purchase shop for that resource.
		/// </summary>
		public static void ShowPriceData(PaymentData price, Action release) {
			var resource = price.gameResource;

			if (resource.convertResource != null) {
				ShowConvertGameResource(price, release, ShowOptions.None);
			} else {
				ShowPurchases(resource);
			}
		}

		public static void ShowHelper(string text) {
			GUIPopups.instance.Show(_instance._helperPopupInfo, options: ShowOptions.Force, args: new object[] { text });
		}

		/// <summary>
		/// The helper counts as shown if its own popup is up or any popup on its layer is.
		/// </summary>
		public static bool IsHelperShowed() {
			return IsPopupShowed(_instance._helperPopupInfo)
				|| IsLayerShowed(_instance._helperPopupInfo.layer);
		}

		public static bool IsPopupShowed(GUIPopupInfo popupInfo) {
			var state = GUIPopups.instance.GetState(popupInfo);

			// Only Showing and Ready count; Hiding and None do not.
			return state == GUIModuleState.Showing || state == GUIModuleState.Ready;
		}

		public static bool IsLayerShowed(GUILayerInfo layerInfo) {
			foreach (var popupInfo in GUIPopups.instance.GetPopups(layerInfo)) {
				if (IsPopupShowed(popupInfo)) {
					return true;
				}
			}

			return false;
		}

		public static void ConfirmAction(Action action, string message) {
			GUIPopups.instance.Show(_instance._confirmActionPopup, options: ShowOptions.Force, args: new object[] { action, message });
		}

		public static void ShowWarning(string text) {
			GUIButtonPopup.ShowPopup(_instance._warningMessagePopup, false, new object[] {text});
		}

		public static void ShowEffectMessage(string text) {
			_instance._effectMessages.Add(new EffectMessageData {
				text = text,
			});

			// Restarting is harmless because progress lives in the list: a head message already
			// marked shown keeps its time, so the wait simply resumes.
			MonoBehaviourUtils.RestartCoroutine(_instance, _instance.C_UpdateMessage);
		}

		IEnumerator C_UpdateMessage() {
			// An unshown head is spawned, stamped and marked shown, and the next pass waits until
			// one second after that stamp before removing it. Three messages queued at t=0
			// therefore appear at about 0, 1 and 2 seconds.
			while (_effectMessages.Count > 0) {
				var data = _effectMessages[0];

				if (data.showed) {
					while (data.time + 1f > Time.time) {
						yield return 0;
					}

					_effectMessages.RemoveAt(0);
				} else {
					var messageView = _messagePrefab.Clone();
					
					messageView.message = data.text;
					messageView.transform.ResetPRS(this.transform);

					data.showed = true;
					data.time = Time.time;
				}
			}
		}
		
		/// <summary>
		/// The profile handler is attached only while this component is enabled.
		/// </summary>
		void OnEnable() {
			ServerProfile.profileChanged += OnProfileChanged;
		}
		
		void OnDisable() {
			ServerProfile.profileChanged -= OnProfileChanged;
		}
		
		[ContextMenu("Refresh views")]
		void OnProfileChanged() {
			_viewsCache.Clear();
			GetComponentsInChildren(_viewsCache);
			_viewsCache.ForEach(v => v.Refresh());
		}
		
		class EffectMessageData {
			public string text;
			public float time;
			public bool showed;
		}

		public Coroutine ShowMenu(GUIFrameInfo menuFrame, Action preShow) {
			return StartCoroutine(C_ShowMenu(menuFrame, preShow));
		}

		List<GUIView> _viewsCache = new List<GUIView>();

		/// <summary>
		/// Does nothing if the target frame is already current. Otherwise it first returns
		/// immediately to the hangar start frame, then runs preShow, then aims the hangar camera at
		/// the matching menu point if there is one, and finally waits for the target frame to show,
		/// so preShow always runs with the start frame current.
		/// </summary>
		IEnumerator C_ShowMenu(GUIFrameInfo menuFrame, Action preShow) {
			var gui = GUIFrames.instance;
			var hangar = HangarMenu.instance;
			var currentFrame = gui.GetCurrentFrameInfo();

			if (currentFrame == menuFrame) {
				yield break;
			}

			var startFrame = hangar.GetComponentInChildren<GUIStartFrame>().frameInfo;

			if (currentFrame != startFrame) {
				yield return gui.Back(startFrame, ShowOptions.ForceImmediate);
			}

			CommonUtils.SafeInvoke(preShow);

			var point = hangar.mainMenuPoints.FirstOrDefault(p => p.frameInfo == menuFrame);

			if (point != null) {
				hangar.camera.FocusOnPoint(point);
			}

			yield return gui.Show(menuFrame);
		}
	}
}
