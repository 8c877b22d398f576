/*
 * Base for components that sit on a social platform's object. Awake reads the platform's DB item
 * and the SocialBase beside it. A successful login and a failed login both mark the component
 * initialized and raise the static initialized event. Logout clears the flag and raises
 * uninitialized.
 */
using System;
using UnityEngine;

namespace Vellatix.Social
{
    [RequireComponent(typeof(SocialBase))]
    public class SocialComponent : MonoBehaviour
    {
        public static event Action<SocialComponent> initialized;
        public static event Action<SocialComponent> uninitialized;

        public SocialPlatformInfo info { get; private set; }
        public SocialBase social { get; private set; }

        public bool isInitialized { get; private set; }

        private void Awake()
        {
            info = DBUtils.GetDBItem<SocialPlatformInfo>(gameObject);
            social = GetComponent<SocialBase>();
        }

        protected virtual void OnInitialized()
        {
            // The flag makes each event fire only on a real state change, so repeated logins raise
            // initialized once.
            if (isInitialized)
            {
                return;
            }

            isInitialized = true;
            CommonUtils.SafeInvoke(initialized, this);
        }

        protected virtual void OnUninitialized()
        {
            if (!isInitialized)
            {
                return;
            }

            isInitialized = false;
            CommonUtils.SafeInvoke(uninitialized, this);
        }

        /// <summary>
        /// Throws UnityException rather than returning a result, so a caller that is not logged in
        /// stops at this point.
        /// </summary>
        protected void CheckLogin()
        {
            if (!social.isLoggedIn)
            {
                throw new UnityException("User is not logged in");
            }
        }

        public virtual void OnLogin()
        {
            OnInitialized();
        }

        public virtual void OnLoginFailed()
        {
            OnInitialized();
        }

        public virtual void OnLogout()
        {
            OnUninitialized();
        }

    }
}
