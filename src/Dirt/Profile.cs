/*
 * Holds the player's profile data in a single global component. On Awake it resolves a device
 * identifier and default name in one coroutine. In another it waits for app modules to finish
 * initializing, then gathers profile loaders from its child objects. Load hands a login result to
 * the login loaders and then reloads. Reload passes server profile data through each change
 * loader; the first of these copies country, name, cosmetics, session count and rating into this
 * object. A local session counter is increased and saved on each settings reload.
 */
using System.Collections;
using System.Collections.Generic;
using Vellatix.Json;
using UnityEngine;

namespace Vellatix.Dirt {
    public class Profile : MonoBehaviour {
        /// <summary>
        /// Assigned through CheckGlobalInstance in Awake and read through instance.
        /// </summary>
        private static Profile _instance;
        [NotNullField]
        public CountryInfo defaultCountry;
        [NotNullField]
        public SettingInfo languageSettingInfo;

        private DBItem _info;
        private readonly List<IProfileCustomLoader> _changeLoaders = new List<IProfileCustomLoader>();
        private readonly List<ILoginResultLoader> _loginLoaders = new List<ILoginResultLoader>();
        private string _userName;
        private int _localSessionsCount;
        private AvatarInfo _userAvatarInfo;

        private ProfileBackgroundInfo _profileBackgroundInfo;
        private ProfileAnimationInfo _profileAnimationInfo;
        private SmilePackInfo _smilesPackInfo;
        private int _serverSessionsCount;
        private string _profileToken;
        private CountryInfo _countryInfo;
        private string _regionCode;
        private int _rating;
        private int _maxRating;
        public int minUserNameLength = 4;
        public int maxUserNameLength = 24;

        public static Profile instance {
            get {
                return _instance;
            }
        }

        public string profileToken {
            get {
                return _profileToken;
            }
        }

        /// <summary>
        /// False until C_LoadProfileToken receives an identifier, because that coroutine clears the
        /// token when it starts.
        /// </summary>
        public bool hasProfileToken {
            get {
                return !string.IsNullOrEmpty(_profileToken);
            }
        }
        public string defaultUserName {
            get;
            private set;
        }

        public string userName {
            get {
                return _userName;
            }
        }

        public AvatarInfo userAvatarInfo {
            get {
                return _userAvatarInfo;
            }
        }

        public ProfileBackgroundInfo profileBackgroundInfo {
            get {
                return _profileBackgroundInfo;
            }
        }

        public ProfileAnimationInfo profileAnimationInfo {
            get {
                return _profileAnimationInfo;
            }
        }

        public SmilePackInfo smilesPackInfo {
            get {
                return _smilesPackInfo;
            }
        }

        public int serverSessionsCount {
            get {
                return _serverSessionsCount;
            }
        }

        public int localSessionsCount {
            get {
                return _localSessionsCount;
            }
        }

        /// <summary>
        /// Yields only the newline character.
        /// </summary>
        public IEnumerable<char> userNameIgnoredChars {
            get {
                yield return '\n';
            }
        }

        public CountryInfo country {
            get {
                return _countryInfo;
            }
        }

        public string regionCode {
            get {
                return _regionCode;
            }
        }

        public int rating {
            get {
                return _rating;
            }
        }

        public int maxRating {
            get {
                return _maxRating;
            }
        }

        /// <summary>
        /// Yields the token even while it is still null.
        /// </summary>
        public IEnumerable<string> GetIdentities() {
            yield return profileToken;
        }

        private void Awake() {
            _info = this.GetDBItem();
            // A component that CheckGlobalInstance rejects stops here, so only the accepted one
            // starts the coroutines and sets the default country.
            if (!this.CheckGlobalInstance(ref _instance))
                return;
            MonoBehaviourUtils.RestartCoroutine(this, C_LoadProfileToken);
            // The country stays defaultCountry until CommonDataLoader replaces it from server
            // data.
            _countryInfo = defaultCountry;
            MonoBehaviourUtils.RestartCoroutine(this, C_WaitModules);
        }

        /// <summary>
        /// Polls once per frame until initProgress reaches 1. Until UpdateLoaders runs here, both
        /// loader lists are empty, so Load and Reload do nothing.
        /// </summary>
        private IEnumerator C_WaitModules() {
            var modules = GetComponent<AppModules>();
            while (modules.initProgress < 1) {
                yield return 0;
            }

            UpdateLoaders();
            LocalPlayerData.CreateInstance();
        }

        /// <summary>
        /// Adapts an IProfileLoader to the change-loader list by forwarding only the reset flag and
        /// the server data; the change lists in ProfileReloadData are not passed on.
        /// </summary>
        class SimpleLoader : IProfileCustomLoader {
            public readonly IProfileLoader loader;

            public SimpleLoader(IProfileLoader loader) {
                this.loader = loader;
            }

            void IProfileCustomLoader.Reload(ProfileReloadData reloadData) {
                loader.Reload(reloadData.reset, reloadData.profileData);
            }
        }

        /// <summary>
        /// Copies common server fields into the owning Profile. Each read has a fallback, so
        /// missing keys give defaultCountry, a null region, defaultUserName and zero counts.
        /// </summary>
        class CommonDataLoader : IProfileLoader {
            public readonly Profile profile;

            public CommonDataLoader(Profile profile) {
                this.profile = profile;
            }

            void IProfileLoader.Reload(bool reset, ServerProfileData data) {
                string countryCode = data.GetString("countryCode", null);
                // A missing or unknown country code falls back to defaultCountry whenever the
                // lookup yields null.
                this.profile._countryInfo = DB.GetItem<CountryInfo>(countryCode) ?? this.profile.defaultCountry;
                this.profile._regionCode = data.GetString("regionCode", null);
                // defaultUserName is null until the identifier coroutine finishes, so a missing
                // name read before then stays null.
                this.profile._userName = data.GetString("userName", profile.defaultUserName);
                string serverId = data.id;
                IDictionary<string, object> data2 = data.data;
                // Cosmetics absent from the data fall back to a free default chosen by hashing the
                // server id, so a given id keeps getting the same default.
                this.profile._userAvatarInfo = data2.GetAvatarOrDefault(serverId);
                this.profile._profileBackgroundInfo = data2.GetBackgroundOrDefault(serverId);
                this.profile._profileAnimationInfo = data2.GetAnimationOrDefault(serverId);
                this.profile._smilesPackInfo = data2.GetSmilesPackOrDefault(serverId);
                this.profile._serverSessionsCount = data.GetInt32("sessionsCount", 0);
                this.profile._rating = data.GetInt32("globalRating", 0);
                this.profile._maxRating = data.GetInt32("maxRating", 0);
            }
        }

        /// <summary>
        /// Rebuilds both lists from scratch, so calling it again does not duplicate entries.
        /// CommonDataLoader is added first, so it runs before any child loader.
        /// </summary>
        private void UpdateLoaders() {
            _changeLoaders.Clear();
            _loginLoaders.Clear();
            _changeLoaders.Add(new SimpleLoader(new CommonDataLoader(this)));
            transform.ForEachChildren(child => {
                foreach (var component in child.GetComponents<Component>()) {
                    // A component can land in both lists. In the change list it appears once:
                    // IProfileCustomLoader takes precedence, and a plain IProfileLoader is wrapped
                    // in SimpleLoader.
                    if (component is ILoginResultLoader) {
                        _loginLoaders.Add((ILoginResultLoader)component);
                    }

                    if (component is IProfileCustomLoader) {
                        _changeLoaders.Add((IProfileCustomLoader)component);
                    }
                    else if (component is IProfileLoader) {
                        _changeLoaders.Add(new SimpleLoader((IProfileLoader)component));
                    }
                }
            });
        }

        /// <summary>
        /// Clears the token and default name so hasProfileToken reads false, then polls each frame
        /// until the identifier module reports it is ready.
        /// </summary>
        private IEnumerator C_LoadProfileToken() {
            _profileToken = null;
            defaultUserName = null;
            var profileIdentifier = AppModules.GetInstance<ProfileUniqueIdentifier>();
            while (!profileIdentifier.CanGetIdientifier()) {
                yield return 0;
            }

            _profileToken = profileIdentifier.GetIdentifier();
            defaultUserName = profileIdentifier.GetDefaultName();
        }

        /// <summary>
        /// The subscription follows the enabled state, so a disabled profile ignores settings
        /// reloads.
        /// </summary>
        private void OnEnable() {
            App.reloadSettings += this.OnReloadSettings;
        }

        private void OnDisable() {
            App.reloadSettings -= this.OnReloadSettings;
        }

        private void OnReloadSettings() {
            Vellatix.Json.Hash jsonObject = _info.settings;
            // Example: a stored localSessions of 4 becomes 5 and is saved straight back, so each
            // reload adds one.
            _localSessionsCount = jsonObject.GetInt32("localSessions", 0) + 1;
            Save();
        }

        private void Save() {
            var jsonObject = _info.settings;
            jsonObject.Set("localSessions", _localSessionsCount);
            // The value is written into the shared settings hash first; UpdateSettings(true) is
            // then called on it.
            _info.UpdateSettings(true);
        }

        /// <summary>
        /// Every login loader sees the login result before any change loader runs.
        /// </summary>
        public void Load(ProfileReloadData reloadData, IDictionary<string, object> loginResult) {
            foreach (var loader in _loginLoaders) {
                loader.LoadLoginResult(loginResult);
            }

            Reload(reloadData);
        }

        public void Reload(ProfileReloadData reloadData) {
            foreach (var loader in _changeLoaders) {
                loader.Reload(reloadData);
            }
        }
    }
}
