/*
 * Backs the menu for taking bike parts apart by forwarding selection, enable state and reward info
 * to the shared BikeDisassembleMenu module. The module is fetched in OnShow, so every property
 * that reads _menu needs the view to be shown first. Enabling the menu builds a list of candidate
 * parts from a bound list property and selects them all. Changes to the module raise a static
 * event that refreshes this view while it is enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Dirt.Views {
	public class GUIViewBikeDisassembleMenu : GUIView {
	    [SerializeField]
	    private PropertyDelegate _bikePartListProperty;

	    private BikePartType _bikePartType;
        private BikeDisassembleMenu _menu;

	    private List<BikePartData> _bikeParts = new List<BikePartData>();

        /// <summary>
        /// Reports the view as not ready until OnShow has fetched the module, so bound widgets
        /// don't read _menu while it is still null.
        /// </summary>
        public override bool sourceEnabled {
            get { return base.sourceEnabled && _menu != null; }
        }

	    public int partCount {
	        get { return _bikeParts.Count; }
	    }

	    public int selectedPartCount {
            get { return _menu.selectedPartCount; }
        }

	    public bool hasSelectedParts {
	        get { return selectedPartCount > 0; }
	    }

	    public bool menuEnabled {
            get { return _menu.menuEnabled; }
        }

        public RewardDescription rewardDescription {
            get { return _menu.rewardDescription; }
        }

        public bool hasRewardDescription {
            get { return _menu.hasRewardDescription; }
        }

	    /// <summary>
	    /// The first argument must be a BikePartType, or the cast throws.
	    /// </summary>
	    public override void OnParams(object[] args) {
	        _bikePartType = (BikePartType) args[0];
	    }

        protected override void OnShow() {
            _menu = AppModules.GetInstance<BikeDisassembleMenu>();
        }

	    protected override void OnHide() {
	        _bikePartType = null;
	    }

	    /// <summary>
	    /// The event is static, so subscribing only while enabled stops a hidden view from
	    /// refreshing.
	    /// </summary>
	    private void OnEnable() {
	        BikeDisassembleMenu.changed += OnBehaviourUpdated;
	    }

	    private void OnDisable() {
	        BikeDisassembleMenu.changed -= OnBehaviourUpdated;
	    }

        public void DisableMenu() {
            _menu.SetMenuEnabled(false);
            _menu.UnselectAll();
        }

        /// <summary>
        /// The list is rebuilt before selecting, so the selection uses the parts listed now and not
        /// the ones from an earlier call.
        /// </summary>
        public void EnableMenu() {
            _menu.SetMenuEnabled(true);

            UpdateBikePartList();
            _menu.SelectParts(_bikeParts);
        }

        public void InverseMenuEnabled() {
            if(menuEnabled)
                DisableMenu();
            else
                EnableMenu();
        }

        public void DisassembleSelected() {
            _menu.DisassembleSelected();
        }

        /// <summary>
        /// The candidates are the BikePartData entries of the bound list minus every part on the
        /// current bike. For example, a list of five parts with two installed leaves three, so
        /// installed parts are never selected for taking apart.
        /// </summary>
        private void UpdateBikePartList() {
            var items = _bikePartListProperty.Get<IList>();
            _bikeParts.SetItems(items.SelectOfType<BikePartData>());
            var currentBikeData = AppModules.GetInstance<ProfileBike>().currentBikeData;
            currentBikeData.parts.ForEach(i => _bikeParts.Remove(i));
        }
	}
}
