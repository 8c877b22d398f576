/*
 * Backs one bike part entry in the parts menu. It compares the part with the one equipped on the
 * profile's current bike and with the one on the menu's preview bike, and it offers preview,
 * equip, upgrade, recycle and disassembly-selection actions. Module references are looked up on
 * enable and on show. The view refreshes on menu bike changes, on disassemble menu changes, and on
 * updates to this part or the equipped one.
 */
using UnityEngine;
using System.Linq;

namespace Vellatix.Dirt {
	public class GUIItemViewBikePartDataMenu : GUIItemView {
		
		ProfileBike _profileBike;
		BikeMenu _bikeMenu;
		BikeDisassembleMenu _disassembleMenu;

		// Data
		public BikePartData partData { get { return this.GetItem<BikePartData>(); } }
		public BikePartType partType { get { return partData.partType; } }
		
		public bool isCurrent { get { return currentBikePartData == partData; } }
		public bool isCurrentInMenu { get { return menuBikePartData == partData; } }
		public bool isNew { get { return _profileBike.IsNew(partData); } }
		public bool isBetterThenCurrent { get { return BikeUtils.IsBetterPart(partData, currentBikePartData); } }

		public BikeData currentBikeData { get { return _profileBike.currentBikeData; } }
		public BikeData menuBikeData { get { return _bikeMenu.bikeData; } }
		public BikePartData currentBikePartData { get { return currentBikeData.GetPart(partType); } }
		public BikePartData menuBikePartData { get { return menuBikeData.GetPart(partType); } }

		/// <summary>
		/// True only when the profile holds at least one other part of the same type, so the only
		/// part of a type cannot be recycled.
		/// </summary>
		public bool canRecycle { get { return _profileBike.bikeParts.Any(p => p != partData && p.partType == partType); } }

		// Disassemble
		public bool disassembleMenuEnabled { get { return _disassembleMenu.menuEnabled; } }
		public bool disassembleSelected { get { return _disassembleMenu.IsPartSelected(partData); } }

		protected virtual void OnEnable() {
			FindModules();
			BikeMenu.bikeChanged += OnBehaviourUpdated;
			BikePartData.updated += OnPartUpdated;
			BikeDisassembleMenu.changed += OnBehaviourUpdated;
		}
		
		protected virtual void OnDisable() {
			BikeMenu.bikeChanged -= OnBehaviourUpdated;
			BikePartData.updated -= OnPartUpdated;
			BikeDisassembleMenu.changed -= OnBehaviourUpdated;
		}

		void OnPartUpdated(BikePartData data) {
			// Updates to the equipped part also trigger a refresh, because isCurrent and
			// isBetterThenCurrent depend on it.
			if(this.partData == data || this.currentBikePartData == data) {
				OnBehaviourUpdated();
			}
		}

		public void Select() {
			// Select changes only the menu's preview bike; the profile's bike is left as it is.
			this.menuBikeData.SetPart(partData);
			this._bikeMenu.RecreateCurrentBike();
		}

		public void Unselect() {
			// Puts the equipped part back into the preview bike's slot.
			this.menuBikeData.SetPart(this.currentBikePartData);
			this._bikeMenu.RecreateCurrentBike();
		}

		public void Equip() {
			// Unlike Select, Equip changes the profile's current bike, rebuilds the menu bike and
			// saves the profile bike.
			this.currentBikeData.SetPart(partData);
			this._profileBike.UpdateCurrentBikeData();
			this._bikeMenu.ResetBikeData();
			this._bikeMenu.RecreateCurrentBike();
			this._profileBike.SaveCurrentBike();
		}

		public void Unequip() {
			this.currentBikeData.SetPart(this.currentBikePartData);
			this._profileBike.UpdateCurrentBikeData();
		}

		public void Upgrade() {
			this._profileBike.UpgradePart(partData);
		}

		public void Recycle() {
			// Unselects first, so the preview falls back to the equipped part before this part is
			// disassembled.
			this.Unselect();
			this._profileBike.DisassemblePart(partData);
		}

		public void MarkAsViewed() {
			this._profileBike.MarkAsViewed(partData);
		}

		protected override void OnShow() {
			FindModules();
		}

		void FindModules() {
			// FindModules runs in both OnEnable and OnShow, so the module references are set
			// before the properties and actions use them.
			_profileBike = AppModules.GetInstance<ProfileBike>();
			_bikeMenu = BikeMenu.instance;
			_disassembleMenu = AppModules.GetInstance<BikeDisassembleMenu>();
		}

		// Disassemble
		public void DisassembleSelect() {
			_disassembleMenu.SelectPart(partData);
		}

		public void DisassembleUnselect() {
			_disassembleMenu.UnselectPart(partData);
		}

		public void InverseDisassembleSelection() {
			// Toggles this part's membership in the disassemble selection.
			if(disassembleSelected) {
				DisassembleUnselect();
			} else {
				DisassembleSelect();
			}
		}
	}
}
