/*
 * Runs the game-server login as a coroutine and keeps the resulting server profile in step with
 * local changes. Login waits for a profile token, social setup and a region ping check. It then
 * sends identities, device, platform and region pings, and on success syncs server time, wraps the
 * returned profile data, loads it into Profile and raises static events. After login, SyncChanges
 * collects change dictionaries and applies profile changes to profileData at once, and
 * ReloadProfile passes everything collected to Profile. The same namespace holds buyable entries
 * built from price lists, a base class for platform purchases and a priced database item.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Vellatix.Json;
using Vellatix.Server;
using UnityEngine;

namespace Vellatix.Dirt
{
    public class ServerProfile : MonoBehaviour
    {
        /// <summary>
        /// These events are static, so every subscriber hears them from any ServerProfile instance
        /// and must unsubscribe itself.
        /// </summary>
        public static event Action clientVersionObsolete;
        public static event Action profileBanned;
        public static event Action beforeProfileChanged;
        public static event Action profileChanged;

        public static event Action<IDictionary<string, object>> loggedInResult;
        public static event Action loggedIn;
        public static event Action loginFailed;
        public static event Action loggedOut;
        public static event Action serverTimeSync;

        public GameServerCommandInfo loginCommand;
        public GameServerCommandInfo getServerTimeCommand;
        public GameServerCommandInfo changeUserNameCommand;
        public GameServerCommandInfo changeUserAvatarCommand;
        public GameServerCommandInfo changeUserBackgroundCommand;
        public GameServerCommandInfo changeUserAnimationCommand;
        public GameServerCommandInfo changeUserSmilePackCommand;

        /// <summary>
        /// True while C_Login is running; it blocks a second unforced Login, and Logout turns it
        /// into a loginFailed event.
        /// </summary>
        bool _isRelogin;

        bool _isLoggedIn;
        bool _isObsoleteVersion;

        /// <summary>
        /// Created only on a successful login, so SyncChanges and ReloadProfile rely on a login
        /// having succeeded first.
        /// </summary>
        ProfileReloadData _reloadData;

        public bool isLoggedIn
        {
            get { return _isLoggedIn; }
        }

        public bool hasData { get; private set; }

        public ServerProfileData profileData { get; private set; }

        public bool isRelogin
        {
            get { return _isRelogin; }
        }

        public bool isObsoleteVersion
        {
            get { return _isObsoleteVersion; }
        }

        /// <summary>
        /// Reads profileData, which stays null until the first successful login.
        /// </summary>
        public string serverId
        {
            get { return profileData.id; }
        }

        public int serverPing { get; private set; }
        public bool banned { get; private set; }
        public bool needClearPrefs { get; private set; }

        /// <summary>
        /// Returns null without starting anything when a login is already pending and force is
        /// false; force lets a caller start the flow again while one is pending.
        /// </summary>
        public Coroutine Login(bool force)
        {
            if(_isRelogin && !force)
            {
                Debug.LogWarning("Already relogin");
                return null;
            }
            return MonoBehaviourUtils.RestartCoroutine(this, C_Login);
        }

        /// <summary>
        /// If a login was in flight, loginFailed fires before loggedOut so code waiting on the
        /// login still gets an outcome; hasData and profileData are left as they were.
        /// </summary>
        public void Logout()
        {
            MonoBehaviourUtils.StopCoroutine(this, C_Login);
            _isLoggedIn = false;
            if(_isRelogin)
            {
                CommonUtils.SafeInvoke(loginFailed);
                _isRelogin = false;
            }
            CommonUtils.SafeInvoke(loggedOut);
        }

        private IEnumerator C_Login()
        {
            // These flags are reset at the start so a new attempt does not report stale state;
            // _isLoggedIn becomes true only in the success branch, and that picks loggedIn or
            // loginFailed at the end.
            _isLoggedIn = false;
            _isRelogin = true;
            _isObsoleteVersion = false;

            var app = App.instance;
            var profile = Profile.instance;
            var gameSocial = AppModules.GetInstance<GameSocial>();

            Debug.Log("Wait for profile token");
            // Polls once per frame; the loop never times out, so the login waits as long as the
            // token is missing.
            while(!profile.hasProfileToken)
            {
                yield return 0;
            }

            GameServerConnectSteps.AddStep();

            Debug.Log("Wait for social initializing");
            while(!gameSocial.isInited)
            {
                yield return 0;
            }

            GameServerConnectSteps.AddStep();

            Debug.Log("Wait for ping regions");
            var networkHelper = AppModules.GetInstance<GameNetworkHelper>();
            // The region check must finish before GetBestRegion and GetRegionPings read its
            // results below.
            yield return networkHelper.CheckBestRegion();
            var bestRegion = GameNetworkHelper.networkRegions.GetBestRegion();
            Debug.Log("Best photon region: " + bestRegion);

            GameServerConnectSteps.AddStep();

            var platformHelper = AppModules.GetInstance<CurrentPlatformHelper>();
            var loginOptions = platformHelper.loginOptions;

            var command = GameServer.instance.CreateCommand(loginCommand);
            var data = command.data;
            data.Set("ids", profile.GetIdentities().ToArray());
            data.Set("socialIds", gameSocial.GetSocialIds().ToArray());
            data.Set("loginOptions", loginOptions);
            data.Set("defaultUserName", profile.defaultUserName);
            data.Set("deviceName", SystemInfo.deviceModel);
            data.Set("platform", Application.platform.ToString());
            data.Set("appVersion", Application.version);

            var buildInfo = app.buildInfo;
            data.Set("platformInfo", buildInfo.platformInfo);

            data.Set("bestRegionCode", bestRegion);

            // Each measured region is stored under its code as the key, with its ping as the
            // value.
            var regionsPing = data.GetChildOrCreate("regionsPing");
            foreach(var ping in GameNetworkHelper.networkRegions.GetRegionPings())
            {
                regionsPing.Set(ping.Key, ping.Value);
            }

            Debug.Log("Wait for server login");
            yield return command.start();
            GameServerConnectSteps.AddStep();

            var result = command.result;

            // This is read before the result flag is checked, so clientVersionObsolete can fire
            // even when the login itself fails.
            _isObsoleteVersion = result.GetBool("isObsoleteVersion", false);
            if(_isObsoleteVersion)
            {
                Debug.Log("Is obsolete version");
                CommonUtils.SafeInvoke(clientVersionObsolete);
            }

            if(ServerCommandUtils.GetResultFlag(command))
            {
                // A first rough sync uses the login reply's time, or the local clock if the reply
                // has none; SyncServerTime then adds half the round trip.
                SyncTime.serverTimer.Sync(result.GetDateTime("serverDateTime", DateTime.Now));

                yield return SyncServerTime();

                GameServerConnectSteps.AddStep();

                // The server's profileData child becomes the local profile, and the reload data
                // built from it is marked as a reset.
                profileData = new ServerProfileData(result.GetChildOrCreate("profileData"));
                _reloadData = new ProfileReloadData(profileData);
                _reloadData.reset = true;

                // The id comes from the top level of the reply, not from profileData; when it is
                // missing, serverId is an empty string.
                profileData.id = result.GetString("id", string.Empty);

                Debug.Log("Profile id: " + serverId);

                banned = profileData.GetBool("banned");
                if(banned)
                {
                    Debug.LogWarning("Profile banned");

                    CommonUtils.SafeInvoke(profileBanned);
                }

                // The server may send a custom input mode; when the key is absent nothing is
                // changed.
                var customInputMode = result.GetDBItem<RideInputModeInfo>("customInputMode", null);
                if(customInputMode != null)
                {
                    Debug.LogFormat("Set custom input: {0}", customInputMode);
                    AppModules.GetInstance<AppRideInputSetting>().SetDefaultInputMode(customInputMode);
                }

                needClearPrefs = result.GetBool("needClearPlayerPrefs", false);

                // beforeProfileChanged fires before the login flags are set and before
                // Profile.Load, and profileChanged fires only after loading, so listeners see
                // state before and after the change.
                CommonUtils.SafeInvoke(beforeProfileChanged);

                _isLoggedIn = true;
                hasData = true;

                Profile.instance.Load(_reloadData, result);

                CommonUtils.SafeInvoke(loggedInResult, result);
                CommonUtils.SafeInvoke(profileChanged);

                GameServerConnectSteps.AddStep();
            }

            // This is cleared on both success and failure, and exactly one of loggedIn or
            // loginFailed follows.
            _isRelogin = false;

            if(_isLoggedIn)
            {
                CommonUtils.SafeInvoke(loggedIn);
            }
            else
            {
                CommonUtils.SafeInvoke(loginFailed);
            }
        }

        /// <summary>
        /// This and the other Change methods below only send a command and return its coroutine for
        /// callers to yield on; none of them updates profileData here.
        /// </summary>
        public Coroutine ChangeUserName(string userName)
        {
            var command = GameServer.instance.CreateCommand(changeUserNameCommand);
            command.data.Set("userName", userName);
            return command.start();
        }

        public Coroutine ChangeUserAvatar(AvatarInfo item)
        {
            var command = GameServer.instance.CreateCommand(changeUserAvatarCommand);
            command.data.Set("item", item);
            return command.start();
        }

        public Coroutine ChangeUserBackground(ProfileBackgroundInfo item)
        {
            var command = GameServer.instance.CreateCommand(changeUserBackgroundCommand);
            command.data.Set("item", item);
            return command.start();
        }

        public Coroutine ChangeUserAnimation(ProfileAnimationInfo item)
        {
            var command = GameServer.instance.CreateCommand(changeUserAnimationCommand);
            command.data.Set("item", item);
            return command.start();
        }

        public Coroutine ChangeUserSmilePack(SmilePackInfo item)
        {
            var command = GameServer.instance.CreateCommand(changeUserSmilePackCommand);
            command.data.Set("item", item);
            return command.start();
        }

        /// <summary>
        /// The server time is advanced by half the query time, which treats the trip as equal both
        /// ways. For example, a queryTime of 0.3 gives a delay of 0.15 s and a serverPing of 0,
        /// because RoundToInt(0.3) is 0. If the result flag is false, nothing is synced and
        /// serverTimeSync does not fire.
        /// </summary>
        public Coroutine SyncServerTime()
        {
            var command = GameServer.instance.CreateCommand(getServerTimeCommand);
            command.callback = () =>
                {
                    if(ServerCommandUtils.GetResultFlag(command))
                    {
                        var serverTime = command.result.GetDateTime("serverDateTime", DateTime.Now);
                        var queryTime = command.options.GetSingle("queryTime", 0f);
                        serverPing = Mathf.RoundToInt(queryTime);

                        var delay = TimeSpan.FromSeconds(queryTime / 2);
                        Debug.Log("Query time: " + delay.TotalSeconds);

                        SyncTime.serverTimer.Sync(serverTime + delay);

                        CommonUtils.SafeInvoke(serverTimeSync);
                    }
                };
            return command.start();
        }

        /// <summary>
        /// Returns Error when not logged in, Change when either dictionary has entries, and None
        /// when both are null or empty. Custom changes are only queued, while profile changes are
        /// queued and also written into profileData at once. Profile itself sees none of them until
        /// ReloadProfile runs.
        /// </summary>
        public SyncResult SyncChanges(IDictionary<string, object> profileDataChanges, IDictionary<string, object> customChanges)
        {
            if(!isLoggedIn)
            {
                Debug.LogError("Not logged in");
                return SyncResult.Error;
            }

            var changed = false;

            if(customChanges != null && customChanges.Count > 0)
            {
                _reloadData.customChangesList.Add(customChanges);
                changed = true;
            }

            if(profileDataChanges != null && profileDataChanges.Count > 0)
            {
                _reloadData.profileChangesList.Add(profileDataChanges);

                profileData.SetChanges(profileDataChanges);

                changed = true;
            }

            return changed ? SyncResult.Change : SyncResult.None;
        }

        public void ReloadProfile()
        {
            ReloadProfile(false);
        }

        /// <summary>
        /// Only C_Login sets reset to true; the public overload always passes false. After Profile
        /// has used the reload data it is cleared, so the next reload starts with an empty change
        /// list.
        /// </summary>
        void ReloadProfile(bool reset)
        {
            CommonUtils.SafeInvoke(beforeProfileChanged);
            _reloadData.reset = reset;

            Profile.instance.Reload(_reloadData);

            _reloadData.Clear();
            CommonUtils.SafeInvoke(profileChanged);
        }

        public enum SyncResult
        {
            None,
            Error,
            Change,
        }

        private const char ItemChar = '@';
    }

    public class ServerProfileData
    {
        /// <summary>
        /// Joins an item name and a field name, so GetKey("car", "isBought") gives "car@isBought".
        /// </summary>
        public const string ItemChar = "@";

        public IDictionary<string, object> data;

        public string id;

        public ServerProfileData(IDictionary<string, object> data)
        {
            this.data = data;
        }

        public static string GetKey(string item, string key)
        {
            return item + ItemChar + key;
        }

        public bool GetBool(string key, bool defaultValue = false)
        {
            return data.GetBool(key, defaultValue);
        }

        public int GetInt32(string key, int defaultValue = 0)
        {
            return data.GetInt32(key, defaultValue);
        }

        public float GetSingle(string key, float defaultValue = 0)
        {
            return data.GetSingle(key, defaultValue);
        }

        public string GetString(string key, string defaultValue = null)
        {
            return data.GetString(key, defaultValue);
        }

        public T GetDBItem<T>(string key, T defaultValue = null)
            where T : DBItem
        {
            return data.GetDBItem(key, defaultValue);
        }

        public DateTime GetDateTime(string key, DateTime defaultValue = new DateTime())
        {
            return data.GetDateTime(key, defaultValue);
        }

        /// <summary>
        /// Each key is added or overwritten; keys that are not in the changes keep their old
        /// values. The parameter hides the field of the same name, so the field has to be written
        /// as this.data.
        /// </summary>
        public void SetChanges(IDictionary<string, object> data)
        {
            foreach(var change in data)
            {
                this.data.AddOrSet(change.Key, change.Value);
            }
        }
    }

    public class BuyableEntry : UniqueItemEntry<IBuyable>
    {
        public bool bought;

        public BuyablePriceEntry[] prices;

        /// <summary>
        /// The lambda shares the index variable and raises it on each call, so each new price entry
        /// takes the next number, starting at 0. The constructor hands this to each entry while it
        /// is still running.
        /// </summary>
        public BuyableEntry(IBuyable info)
            : base(info)
        {
            int index = 0;
            prices = info.prices.SelectArray(p => new BuyablePriceEntry(this, index++));
        }

        public void Reload(ServerProfileData data)
        {
            // A free payment counts as bought whatever the server says; otherwise a missing flag
            // counts as not bought.
            bought = BuyableUtils.IsFreePayment(info) || data.GetBool(GetItemKey("isBought"), false);
        }
    }

    public class BuyablePriceEntry
    {
        public readonly BuyableEntry buyableEntry;

        public readonly int index;
        public readonly PaymentData price;

        public BuyablePriceEntry(BuyableEntry buyableEntry, int index)
        {
            this.buyableEntry = buyableEntry;
            this.index = index;

            // Looks the price up again by position in the info's current price list; if that list
            // has become shorter, the result is the default value.
            price = buyableEntry.info.prices.ElementAtOrDefault(index);
        }
    }

    /// <summary>
    /// Subclasses build the platform-specific purchase command in C_InitPurchaseCommand;
    /// InitPurchaseItems does nothing unless a subclass overrides it.
    /// </summary>
    public abstract class GamePlatformPurchases : MonoBehaviour
    {
        public GameServerCommandInfo releasePurchaseCommand;

        public string validationPassword;

        public abstract IEnumerator C_InitPurchaseCommand(ServerCommand command, Purchase.PurchaseResult purchaseResult);

        public virtual void InitPurchaseItems(IList<PurchaseItemEntry> items)
        {
        }
    }

    public class GamePriceInfo : DBItem, IPriceable
    {
        [NotNullField]
        [DBItemMetaField]
        public PaymentData price;

        /// <summary>
        /// The explicit interface implementation exposes the public price field through IPriceable.
        /// </summary>
        PaymentData IPriceable.price
        {
            get { return price; }
        }
    }
}
