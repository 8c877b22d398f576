/*
 * Holds one race participant as public fields, filled either by Decode from a server JSON object
 * or directly by the helper methods. The league is not stored but recomputed from rating on every
 * read. Explicit interface members expose the same fields under the names each interface expects,
 * so code that reads through those interfaces sees exactly these values.
 */
using System.Collections.Generic;

using Vellatix.Json;

namespace Vellatix.Dirt {
	public class RidePlayerData : IUserDataDetails, IJsonDecoding {
		public string id;
		public string userName;
		public CountryInfo country;

		public BikeData bikeData;
		public RiderData riderData;

		public int rating;
		
		/// <summary>
		/// Decode never sets these four social fields, so after decoding they stay null or false
		/// unless something else assigns them.
		/// </summary>
		public UnityEngine.Texture2D socialAvatar;
		public bool socialAvatarLoaded;
		public string socialName;
		public bool socialNameLoaded;
		public string avatarUrl;
		public AvatarInfo userAvatarInfo;

		public ProfileBackgroundInfo profileBackgroundInfo;
		public ProfileAnimationInfo profileAnimationInfo;
		public SmilePackInfo smilesPackInfo;

		/// <summary>
		/// Derived on each access, so it always follows the current rating; a rating of 0 gives
		/// whatever league GetLeague returns for 0.
		/// </summary>
		public GameLeagueInfo league {
			get { return PlayerRankUtils.GetLeague(rating); }
		}

		#region Interfaces

		#region IUserDataDetails
		BikeData IUserDataDetails.bikeData { get { return bikeData; } }
		RiderData IUserDataDetails.riderData { get { return riderData; } }
		ProfileBackgroundInfo IUserDataDetails.profileBackground { get { return profileBackgroundInfo; } }
		ProfileAnimationInfo IUserDataDetails.profileAnimation { get { return profileAnimationInfo; } }
		SmilePackInfo IUserDataDetails.smilesPack { get { return smilesPackInfo; } }
		#endregion IUserDataDetails

		#region IUserData
		CountryInfo IUserData.country { get { return country; } }
		int IUserData.rating { get { return rating; } }
		#endregion IUserData

		#region IUserShortData
		string IUserShortData.name { get { return userName; } }
		AvatarInfo IUserShortData.avatar { get { return userAvatarInfo; } }
		string IUserShortData.avatarUrl { get { return avatarUrl; } }
		#endregion IUserShortData

		#region IServerItem
		string IServerItem.id { get { return id; } }
		#endregion IServerItem

		#endregion Interfaces

		#region IJsonDecoding
		/// <summary>
		/// Missing keys fall back to defaults: empty id and name, null country, bike and rider, and
		/// rating 0.
		/// </summary>
		public void Decode(IDictionary<string, object> jo) {
			id = JsonValuesUtils.GetString(jo, "id", string.Empty);
			userName = JsonValuesUtils.GetString(jo, "name", string.Empty);
			country = JsonValuesUtils.GetDBItem<CountryInfo>(jo, "country", null);
			rating = JsonValuesUtils.GetInt32(jo, "rating", 0);
			bikeData = JsonCodingUtils.GetDecoding<BikeData>(jo, "bikeData", null);
			riderData = JsonCodingUtils.GetDecoding<RiderData>(jo, "riderData", null);
			
			// The avatar comes from the id, not from the JSON, so this must run after id is
			// assigned; a missing id key gives a lookup with an empty string.
			userAvatarInfo = AvatarInfoUtils.GetAvatarById(id);
			avatarUrl = JsonValuesUtils.GetString(jo, "avatarUrl", string.Empty);
			
			// These three lookups get both the JSON and the id, and also rely on id already being
			// set.
			profileBackgroundInfo = ProfileBackgroundInfoUtils.GetBackgroundOrDefault(jo, id);
			profileAnimationInfo = ProfileAnimationInfoUtils.GetAnimationOrDefault(jo, id);
			smilesPackInfo = SmilesPackInfoUtils.GetSmilesPackOrDefault(jo, id);
		}
		#endregion IJsonDecoding
	}
}
