/*
 * Simulates a social platform for testing, with a player (_me) and friends configured in the
 * inspector. User ids and names are format strings in which {0} becomes the machine's user name
 * and {1} the platform's name, so one setup yields distinct users per machine and platform. Login
 * succeeds after _testDelay if _me has an id. With _rememberLogin set, the logged-in state is
 * saved under "loggedIn" and restores the login at startup. Friend lookups, friend data and
 * avatars all match users by their formatted ids. Avatars are downloaded through Web from
 * _avatarsURI.
 */
using System;
using Vellatix.Json;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

namespace Vellatix.Social
{
    [Serializable]
    public class SocialTestUserData : IJsonCoding
    {
        [Header("{0} = UserName {1} = Platform")]
        public string id;
        public string name;
        public string avatarUrl;

        /// <summary>
        /// Writes the raw, unformatted values; GetFriendData then overwrites id and name with their
        /// formatted forms.
        /// </summary>
        public void Encode(IDictionary<string, object> hash)
        {
            hash.Set("id", id);
            hash.Set("name", name);
            hash.Set("avatarUrl", avatarUrl);
        }
    }

    public class SocialTesting : SocialBase
    {
        [SerializeField]
        private float _testDelay;

        [SerializeField]
        private string _avatarsURI;

        [SerializeField]
        private string _avatarPath;

        [SerializeField]
        private SocialTestUserData _me;

        [SerializeField]
        private SocialTestUserData[] _friends;

        [SerializeField]
        private bool _rememberLogin;

        [SerializeField]
        private bool _autoLogin;

        private const string LoggedInKey = "loggedIn";

        private bool _loggedIn;
        private bool _loggingIn;
        /// <summary>
        /// Persisted login flag; OnLoadData reads it and only RememberLogin changes it.
        /// </summary>
        private bool _rememberedLogin;

        public override bool isLoggedIn
        {
            get { return _loggedIn; }
        }

        public override string playerName
        {
            get { return FormatUserValue(_me.name); }
        }

        public override string playerId
        {
            get { return FormatUserValue(_me.id); }
        }

        /// <summary>
        /// Logs in at start when _autoLogin is set, or when _rememberLogin is set and the player
        /// was logged in when the app last ran.
        /// </summary>
        protected override void Initialize()
        {
            // The check below reads _rememberedLogin, which OnLoadData sets, so the data is loaded
            // first; OnInitialized runs before the login attempt, whatever that attempt's outcome.
            LoadData();
            OnInitialized();

            if (_autoLogin || (_rememberLogin && _rememberedLogin))
            {
                Login();
            }
        }

        protected override void OnLoadData(Hash settings)
        {
            _rememberedLogin = settings.GetBool(LoggedInKey, false);
        }

        protected override void OnSaveData(Hash settings)
        {
            settings.Set(LoggedInKey, _rememberedLogin);
        }

        /// <summary>
        /// After _testDelay the player is logged in as _me; without an id in _me the login fails.
        /// </summary>
        public override void Login()
        {
            // Calling Login when already logged in raises OnLoggedIn again so the caller is still
            // notified; a call made while a login is pending is dropped and gets the pending
            // login's result.
            if (_loggedIn || _loggingIn)
            {
                if (_loggedIn)
                {
                    OnLoggedIn();
                }
                return;
            }

            _loggingIn = true;
            Debug.Log("Testing social login: " + info);

            this.WaitTime(_testDelay, () =>
            {
                // Cleared before the user check so that a failed login can be retried.
                _loggingIn = false;

                if (_me == null || string.IsNullOrEmpty(_me.id))
                {
                    Debug.LogWarning("Testing social has no user to log in");
                    OnLoginFailed();
                    return;
                }

                _loggedIn = true;
                RememberLogin(true);
                OnLoggedIn();
            });
        }

        public override void Logout()
        {
            // Logging out when not logged in still raises OnLoggedOut, so callers always get the
            // event.
            if (!_loggedIn)
            {
                OnLoggedOut();
                return;
            }

            _loggedIn = false;
            RememberLogin(false);
            OnLoggedOut();
        }

        private void RememberLogin(bool loggedIn)
        {
            // Without _rememberLogin nothing is saved, and the stored flag keeps its earlier
            // value.
            if (_rememberLogin)
            {
                _rememberedLogin = loggedIn;
                SaveData();
            }
        }

        public override void GetAvatar(Action<Texture2D> completed)
        {
            // The player's own avatar requires a login; the lookup by id below does not.
            CheckLogin();
            LoadAvatar(_me, completed);
        }

        public override void GetAvatar(string socialId, Action<Texture2D> completed)
        {
            LoadAvatar(FindUser(socialId), completed);
        }

        /// <summary>
        /// The avatar is loaded through Web from _avatarsURI, at _avatarPath with {0} replaced by
        /// the user's avatarUrl; a user without one gets null.
        /// </summary>
        private void LoadAvatar(SocialTestUserData user, Action<Texture2D> completed)
        {
            if (user == null || string.IsNullOrEmpty(user.avatarUrl) || string.IsNullOrEmpty(_avatarsURI))
            {
                CommonUtils.SafeInvoke(completed, null);
                return;
            }

            // With _avatarPath "avatars/{0}.png" and avatarUrl "a1", Web gets _avatarsURI and
            // "avatars/a1.png"; a null _avatarPath uses avatarUrl alone.
            var web = new Web(_avatarsURI, string.Format(_avatarPath ?? "{0}", user.avatarUrl));
            web.GetTexture(this, completed);
        }

        public override void GetFriends(Action<string[]> completed)
        {
            CheckLogin();

            this.WaitTime(_testDelay, () =>
            {
                // Ids are formatted the same way as playerId; a null _friends gives an empty
                // array, still after the delay.
                var ids = (_friends ?? new SocialTestUserData[0]).Select(f => FormatUserValue(f.id)).ToArray();
                CommonUtils.SafeInvoke(completed, ids);
            });
        }

        public override IDictionary<string, object> GetFriendData(string id)
        {
            var user = FindUser(id);
            if (user == null)
            {
                // An id that matches no test user falls back to the base implementation.
                return base.GetFriendData(id);
            }

            var data = new Hash();
            user.Encode(data);
            data.Set("id", FormatUserValue(user.id));
            data.Set("name", FormatUserValue(user.name));
            return data;
        }

        private SocialTestUserData FindUser(string id)
        {
            // Formatted ids are compared, so with "{0}_{1}", user name "dev" and platform "Test",
            // the id to pass is "dev_Test".
            if (_me != null && FormatUserValue(_me.id) == id)
            {
                return _me;
            }

            // The first friend with a matching formatted id wins.
            return (_friends ?? new SocialTestUserData[0]).FirstOrDefault(f => FormatUserValue(f.id) == id);
        }

        /// <summary>
        /// {0} becomes this machine's user name and {1} the platform's name.
        /// </summary>
        private string FormatUserValue(string value)
        {
            // Null or empty values are returned unchanged; any other value goes through
            // string.Format, which throws FormatException for an index above {1} or for an
            // unmatched brace.
            return string.IsNullOrEmpty(value) ? value : string.Format(value, Environment.UserName, info.name);
        }
    }
}
