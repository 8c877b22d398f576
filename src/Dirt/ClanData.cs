/*
 * Plain data record for one clan, filled from server JSON by Decode. It is exposed read-only
 * through explicit implementations of the clan interfaces, while its public fields stay writable
 * for forms such as ClanCreator. Decode is virtual so ClanDataDetails can add members after the
 * base fields.
 */
using System;
using System.Collections.Generic;
using Vellatix.Json;

namespace Vellatix.Dirt {
	public class ClanData: IJsonDecoding, IClanData, IClanDataLevel {

		#region Json decoding

		/// <summary>
		/// Every field is overwritten on each call, and missing keys fall back to empty strings,
		/// zero, false or null. JSON key names differ from field names, for example clanName fills
		/// name and userRatingRestriction fills ratingRestriction.
		/// </summary>
		public virtual void Decode(IDictionary<String, Object> jsonObject) {
			id = jsonObject.GetString("_id", String.Empty);
			name = jsonObject.GetString("clanName", String.Empty);
			logo = jsonObject.GetDBItem<ClanLogoInfo>("clanLogo", null);
			memberCount = jsonObject.GetInt32("memberCount", 0);
			maxMemberCount = jsonObject.GetInt32("maxMemberCount", 0);
			// A missing country falls back to the country item looked up by the key "XX".
			country = jsonObject.GetDBItem<CountryInfo>("clanCountry", DB.GetItem<CountryInfo>("XX"));
			rating = jsonObject.GetInt32("rating", 0);
			ratingRestriction = jsonObject.GetInt32("userRatingRestriction", 0);
			description = jsonObject.GetString("clanDescription", String.Empty);
			privateMode = jsonObject.GetBool("privateMode", false);
			currentLevel = jsonObject.GetInt32("currentLevel", 0);
			currentExp = jsonObject.GetInt32("currentExp", 0);
			nextLevelExp = jsonObject.GetInt32("nextLevelExp", 0);
		}

		#endregion
		#region IClanData

		public String id;

		String IServerItem.id { get { return id; }
		}

		public String name;

		String IClanShortData.name { get {
			return name; }
		}

		public ClanLogoInfo logo;

		ClanLogoInfo IClanShortData.logo { get { return logo; }
		}

		public Int32 memberCount;

		Int32 IClanData.memberCount { get { return memberCount; } }

		public Int32 maxMemberCount;

		Int32 IClanData.maxMemberCount { get { return maxMemberCount; } }

		public CountryInfo country;

		CountryInfo IClanData.country { get { return country; } }

		public Int32 rating;

		Int32 IClanData.rating { get { return rating; } }

		public Int32 ratingRestriction;

		Int32 IClanData.ratingRestriction { get { return ratingRestriction; } }

		public String description;

		String IClanData.description { get { return description; } }

		public Boolean privateMode;

		Boolean IClanData.privateMode { get { return privateMode; } }

		#endregion
		#region level data

		public Int32 currentLevel;

		/// <summary>
		/// currentLevel and currentExp are exposed under the shorter interface names level and exp.
		/// </summary>
		Int32 IClanDataLevel.level { get { return currentLevel; } }

		public Int32 currentExp;

		Int32 IClanDataLevel.exp { get { return currentExp; } }

		public Int32 nextLevelExp;

		Int32 IClanDataLevel.nextLevelExp { get { return nextLevelExp; } }

		#endregion
	}
}
