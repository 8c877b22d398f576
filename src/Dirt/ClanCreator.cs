/*
 * Holds an editable ClanData for a create or edit form and checks each field against limits set on
 * the component. ResetClanData fills the form from the current clan if there is one, otherwise
 * from random defaults. MarkAsChanged clamps the rating restriction and raises the static
 * clanDataChanged event that forms listen to. The checks are computed on every property read, and
 * nothing is sent to the server from here.
 */
using System;
using Vellatix.Json;
using UnityEngine;

namespace Vellatix.Dirt {
	public class ClanCreator: MonoBehaviour {
		public static event Action clanDataChanged;

		/// <summary>
		/// Bounds are inclusive, and a null or empty string counts as length 0, so with a minimum
		/// of 0 an empty description passes.
		/// </summary>
		public Int32 minClanNameLength = 4;
		public Int32 maxClanNameLength = 24;

		public Int32 minClanDescriptionLength;
		public Int32 maxClanDescriptionLength = 128;

		/// <summary>
		/// These bound the rating restriction value itself, not a length: with defaults, 0 through
		/// 10000.
		/// </summary>
		public Int32 minClanRatingRestrictionLength;
		public Int32 maxClanRatingRestrictionLength = 10000;

		public ClanData clanData = new ClanData();

		public Boolean nameIsCorrect {
			get {
				return ValidateLength(clanData.name, minClanNameLength, maxClanNameLength);
			}
		}

		public Boolean descriptionIsCorrect {
			get {
				return ValidateLength(clanData.description, minClanDescriptionLength, maxClanDescriptionLength);
			}
		}

		public Boolean logoIsCorrect {
			get {
				return clanData.logo != null;
			}
		}

		public Boolean countryIsCorrect {
			get {
				return clanData.country != null;
			}
		}

		public Boolean ratingRestrictionIsCorrect {
			get {
				return ValidateRange(clanData.ratingRestriction, minClanRatingRestrictionLength, maxClanRatingRestrictionLength);
			}
		}

		public Boolean clanDataIsCorrect {
			get {
				return nameIsCorrect && descriptionIsCorrect && logoIsCorrect && countryIsCorrect && ratingRestrictionIsCorrect;
			}
		}

		public void ResetClanData() {
			// Values are copied field by field into the existing clanData instance instead of
			// replacing it, so anything holding that reference sees the new values.
			var defaultClanData = GetDefaultClanData();
			clanData.logo = defaultClanData.logo;
			clanData.country = defaultClanData.country;
			clanData.name = defaultClanData.name;
			clanData.description = defaultClanData.description;
			clanData.ratingRestriction = defaultClanData.ratingRestriction;
			clanData.privateMode = defaultClanData.privateMode;
			MarkAsChanged();
		}

		private IClanData GetDefaultClanData() {
			var clans = AppModules.GetInstance<Clans>();
			if (clans.hasCurrentClan) {
				return clans.currentClanData;
			} else {
				return CreateRandomClanData();
			}
		}

		public ClanData CreateRandomClanData() {
			var clanData = new ClanData();
			clanData.logo = DB.GetItems<ClanLogoInfo>().RandomItem();
			clanData.country = Profile.instance.country;
			// Name starts empty, so nameIsCorrect stays false until at least minClanNameLength
			// characters are entered.
			clanData.name = String.Empty;
			clanData.description = String.Empty;
			clanData.ratingRestriction = 0;
			return clanData;
		}

		private static Boolean ValidateLength(String str, Int32 min, Int32 max) {
			var i = !String.IsNullOrEmpty(str) ? str.Length : 0;
			return ValidateRange(i, min, max);
		}

		private static Boolean ValidateRange(Int32 i, Int32 min, Int32 max) {
			return i >= min && i <= max;
		}

		public void MarkAsChanged() {
			// With defaults, 12000 becomes 10000 and -5 becomes 0.
			clanData.ratingRestriction = Mathf.Clamp(clanData.ratingRestriction, minClanRatingRestrictionLength, maxClanRatingRestrictionLength);
			CommonUtils.SafeInvoke(clanDataChanged);
		}
	}
}
