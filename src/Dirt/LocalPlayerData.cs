/*
 * Exposes the local player as IUserDataDetails and IUserDataClan by reading live values from the
 * profile, bike, rider, clan and social modules. This lets UserDataCacheBase and UserDataUtils
 * treat the player like any decoded user. The single instance is created by CreateInstance, and
 * until then instance is null.
 */
using Vellatix;

namespace Vellatix.Dirt
{
    public class LocalPlayerData : IUserDataDetails, IUserDataClan
    {
        private static LocalPlayerData _instance;
        public static LocalPlayerData instance { get { return _instance; } }

        private ServerProfile _serverProfile;
        private Profile _profile;
        private ProfileBike _bike;
        private ProfileRiders _riders;
        private Clans _clans;
        private GameSocial _social;

        /// <summary>
        /// Modules are resolved once here, so CreateInstance must be called after AppModules can
        /// supply all six. The properties then read current module values on each access.
        /// </summary>
        private LocalPlayerData()
        {
            _serverProfile = AppModules.GetInstance<ServerProfile>();
            _profile = AppModules.GetInstance<Profile>();
            _bike = AppModules.GetInstance<ProfileBike>();
            _riders = AppModules.GetInstance<ProfileRiders>();
            _clans = AppModules.GetInstance<Clans>();
            _social = AppModules.GetInstance<GameSocial>();
        }

        public string id { get { return _serverProfile.serverId; } }
        public string name { get { return _profile.userName; } }
        public AvatarInfo avatar { get { return _profile.userAvatarInfo; } }
        public string avatarUrl { get { return _social.socialAvatarUrl; } }
        public CountryInfo country { get { return _profile.country; } }
        public int rating { get { return _profile.rating; } }
        /// <summary>
        /// currentClanData can be null when the player has no clan. For that reason the id is read
        /// through GameUtils.SafeGet instead of a direct member access.
        /// </summary>
        public string clanId { get { return GameUtils.SafeGet(_clans.currentClanData, c => c.id); } }

        public BikeData bikeData { get { return _bike.currentBikeData; } }
        public RiderData riderData { get { return _riders.currentRiderData; } }

        public ProfileBackgroundInfo profileBackground { get { return _profile.profileBackgroundInfo; } }
        public ProfileAnimationInfo profileAnimation { get { return _profile.profileAnimationInfo; } }
        public SmilePackInfo smilesPack { get { return _profile.smilesPackInfo; } }
        public IClanData clanData { get { return _clans.currentClanData; } }

        /// <summary>
        /// Each call replaces the instance with a new one and resolves the modules again.
        /// </summary>
        public static void CreateInstance()
        {
            _instance = new LocalPlayerData();
        }
    }
}
