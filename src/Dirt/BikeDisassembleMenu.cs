/*
 * Tracks which bike parts the player has picked for disassembly and builds a combined reward
 * description for them. Any change to the selection clears and rebuilds the description, then
 * raises the static `changed` event. When the server profile changes, selected parts are looked up
 * again by id in ProfileBike, and an empty result closes the menu. DisassembleSelected passes the
 * current selection to ProfileBike.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using UnityEngine;

namespace Vellatix.Dirt {
public class BikeDisassembleMenu : MonoBehaviour {
    public static event Action changed;
    
    private bool _menuEnabled;
    private HashSet<BikePartData> _selectedParts = new HashSet<BikePartData>();
    private bool _hasRewardDescription;
    private RewardDescription _rewardDescription;
    /// <summary>
    /// Reused id buffer so that profile refreshes do not allocate a new list.
    /// </summary>
    private List<string> _refreshPartsCache = new List<string>();

    public int selectedPartCount { get { return _selectedParts.Count; } }
    public bool menuEnabled { get { return _menuEnabled; } }
    public bool hasRewardDescription { get { return _hasRewardDescription; } }
    public RewardDescription rewardDescription { get { return _rewardDescription; } }

    private void OnEnable() {
        ServerProfile.profileChanged += RefreshSelectedParts;
    }

    private void OnDisable() {
        ServerProfile.profileChanged -= RefreshSelectedParts;
    }

    public bool IsPartSelected(BikePartData partData) {
        return _selectedParts.Contains(partData);
    }

    /// <summary>
    /// Rebuilds and notifies even when every given part was already selected.
    /// </summary>
    public void SelectParts(IEnumerable<BikePartData> bikeParts) {
        ArrayUtils.ForEach(bikeParts, i => _selectedParts.Add(i));
        InternalRefreshRewardDescription(true);
        OnChange();
    }
    
    public void UnselectAll() {
        if (_selectedParts.Count > 0) {
            _selectedParts.Clear();
            InternalRefreshRewardDescription(true);
            OnChange();
        }
    }
    
    public void SelectPart(BikePartData partData) {
        if (_selectedParts.Add(partData)) {
            InternalRefreshRewardDescription(true);
            OnChange();
        }
    }

    public void UnselectPart(BikePartData partData) {
        if (_selectedParts.Remove(partData)) {
            InternalRefreshRewardDescription(true);
            OnChange();
        }
    }

    private void OnChange() {
        CommonUtils.SafeInvoke(changed);
    }

    public void SetMenuEnabled(bool menuEnabled) {
        if (_menuEnabled != menuEnabled) {
            _menuEnabled = menuEnabled;
            OnChange();
        }
    }

    private void ClearRewardDesctption() {
        _hasRewardDescription = false;
        _rewardDescription = null;
    }

    /// <summary>
    /// With `reset` false, an existing description is kept. The description is built only when
    /// every selected part has disassemble data; for example 3 selected parts with data on 2 leave
    /// `hasRewardDescription` false.
    /// </summary>
    private void InternalRefreshRewardDescription(bool reset) {
        if (reset) {
            ClearRewardDesctption();
        } else if (_hasRewardDescription) {
            return;
        }
        var rewards = ArrayUtils.ToLinkedList(ArrayUtils.SelectNotNull(_selectedParts, p => p.disassembleData).Select(d =>
            d.rewardDescription));
        if (rewards.Count != selectedPartCount) {
            return;
        }
        _rewardDescription = RewardDescriptionUtils.JoinDescriptions(rewards);
        _hasRewardDescription = true;
    }

    private void RefreshRewardDescription() {
        InternalRefreshRewardDescription(false);
        OnChange();
    }

    /// <summary>
    /// Swaps each selected part for the profile's current object with the same id and drops ids the
    /// profile no longer has. If none are left, including when nothing was selected, the menu is
    /// disabled.
    /// </summary>
    private void RefreshSelectedParts() {
        var profile = AppModules.GetInstance<ProfileBike>();
        var selectedIds = selectedPartCount;
        ArrayUtils.SetItems(_refreshPartsCache, _selectedParts.Select(p => p.id));
        _selectedParts.Clear();
        foreach (var id in _refreshPartsCache) {
            var part = profile.GetPart(id);
            if (part != null) {
                _selectedParts.Add(part);
            }
        }
        if (_selectedParts.Any()) {
            InternalRefreshRewardDescription(true);
            OnChange();
        } else {
            SetMenuEnabled(false);
        }
    }

    /// <summary>
    /// Does nothing with no selection and leaves the selection as it is.
    /// </summary>
    public void DisassembleSelected() {
        if (selectedPartCount > 0) {
            AppModules.GetInstance<ProfileBike>().DisassembleParts(_selectedParts.ToArray());
        }
    }
}
}
