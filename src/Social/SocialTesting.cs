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

        public void Encode(IDictionary<string, object> hash)
        {
            hash.Set("id", id);
            hash.Set("name", name);
            hash.Set("avatar", avatarUrl);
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
    }
}
