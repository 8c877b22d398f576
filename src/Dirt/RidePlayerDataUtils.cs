/*
 * Builds RidePlayerData without JSON: from the local profile plus app modules, as a randomly named
 * opponent, or as a partial copy.
 */
namespace Vellatix.Dirt {
	public static class RidePlayerDataUtils {
		/// <summary>
		/// The id comes from ServerProfile rather than the profile. Rating is never set, so it
		/// stays 0 and league is computed from 0.
		/// </summary>
		public static RidePlayerData ToRidePlayerData(this Profile profile) {
			ServerProfile serverProfile = AppModules.GetInstance<ServerProfile>();
			ProfileRiders profileRiders = AppModules.GetInstance<ProfileRiders>();
			ProfileBike profileBike = AppModules.GetInstance<ProfileBike>();
			GameSocial gameSocial = AppModules.GetInstance<GameSocial>();

			return new RidePlayerData() {
				id = serverProfile.serverId,
				userName = profile.userName,
				userAvatarInfo = profile.userAvatarInfo,
				avatarUrl = gameSocial.socialAvatarUrl,
				
				profileBackgroundInfo = profile.profileBackgroundInfo,
				profileAnimationInfo = profile.profileAnimationInfo,
				smilesPackInfo = profile.smilesPackInfo,

				country = profile.country,
				bikeData = profileBike.currentBikeData,
				riderData = profileRiders.CreateRiderData()
			};
		}

		/// <summary>
		/// Only name and country are set; id, rating, bike, rider and cosmetics keep their
		/// defaults.
		/// </summary>
		public static RidePlayerData GeneratePlayerData() { 
			var playerData = new RidePlayerData() {
				userName = GameUtils.GenerateWord(5, 30),
				country = Profile.instance.defaultCountry,
			};

			return playerData;
		}

		/// <summary>
		/// Only name, avatar, bike and rider carry over; the copy's id, country, rating, avatar URL
		/// and cosmetics stay at defaults.
		/// </summary>
		public static RidePlayerData CloneRidePlayerData(this RidePlayerData playerData) {
			return new RidePlayerData() {
				userName = playerData.userName,
				userAvatarInfo = playerData.userAvatarInfo,
				bikeData = playerData.bikeData,
				riderData = playerData.riderData
			};
		}
	}
}
