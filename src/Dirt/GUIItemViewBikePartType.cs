/*
 * Backs a part-type entry in the menu. It lists and counts the parts on that type's page
 * container, reports new parts, parts better than the equipped one and the blueprint count, and
 * can aim the bike part camera mode at this type. _module is set on show and is read by several
 * properties. The view refreshes when the profile's parts or the menu bike change.
 */
using System;
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Vellatix.Dirt {

	public class GUIItemViewBikePartType : GUIItemView {

		/// <summary>
		/// Assigned only in OnShow, so currentBikePart, newCount and hasNew need OnShow to have run
		/// first.
		/// </summary>
		ProfileBike _module;

		public BikePartType info { get { return this.GetItem<BikePartType>(); } }
		/// <summary>
		/// Parts come from this type's menu page container, resolved again through
		/// ProfileBikePartsMenu on every GetParts call.
		/// </summary>
		public ReadOnlyCollection<BikePartData> profileParts { get { return this.GetParts().AsReadOnly(); } }
		public int profilePartCount { get { return this.GetParts().Count; } }
		public BikePartData currentBikePart { get { return this._module.currentBikeData.GetPart(info); } }
		public BikePartData menuBikePart { get { return BikeMenu.instance.bikeData.GetPart(info); } }
		public int newCount { get { return this.GetParts().Count(this._module.IsNew); } }
		public bool hasNew { get { return this.GetParts().Any(this._module.IsNew); } }
		/// <summary>
		/// currentBikePart is looked up again for each part being compared.
		/// </summary>
		public bool hasBetterThenCurrent { get { return this.profileParts.Any(p => BikeUtils.IsBetterPart(p, this.currentBikePart)); } }

		public BikeBlueprintInfo blueprintInfo { get { return info.blueprintInfo; } }
		public int blueprintCount { get { return AppModules.GetInstance<ProfileBikeBlueprints>().GetEntry(blueprintInfo).count; } }

		public BikePartTypeMenuItem menuItem {
			get {
				var menu = AppModules.GetInstance<ProfileBikePartsMenu>();
				return menu.GetMenuItem(this.info);
			}
		}

		protected virtual void OnEnable() {
			ProfileBike.partsChanged += OnBehaviourUpdated;
			BikeMenu.bikeChanged += OnBehaviourUpdated;
		}

		protected virtual void OnDisable() {
			ProfileBike.partsChanged -= OnBehaviourUpdated;
			BikeMenu.bikeChanged -= OnBehaviourUpdated;
		}

		protected List<BikePartData> GetParts() {
			return this.menuItem.pageContainer.bikeParts;
		}

		protected override void OnShow() {
			this._module = AppModules.GetInstance<ProfileBike>();
		}

		public void UseCamera() {
			var cameraModeManager = CameraModeManager.instance;
			// If no CameraModeBikePart is found, the result is null and the camera is left
			// unchanged.
			var cameraModeBikePart = GameUtils.SafeGet(cameraModeManager, c => ArrayUtils.SelectOfType<CameraModeBikePart>(c.cameraModes).FirstOrDefault());
			if(cameraModeBikePart != null) {
				cameraModeBikePart.SetCurrentPartType(info);
			}
		}
	}
}
