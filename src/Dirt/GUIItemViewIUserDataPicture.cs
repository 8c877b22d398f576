/*
 * Item view for a user's avatar picture. It fetches the texture for the user's avatar URL from
 * RemotePictureCache and returns null when the URL is null or empty.
 */
using Vellatix;
using UnityEngine;

namespace Vellatix.Dirt
{
    public class GUIItemViewIUserDataPicture : GUIItemView
    {
        public IUserData userData { get { return this.GetItem<IUserData>(); } }
        public string avatarUrl { get { return userData.avatarUrl; } }
        public bool hasAvatarUrl { get { return !string.IsNullOrEmpty(avatarUrl); } }

        public Texture2D userPicture
        {
            get { return hasAvatarUrl ? AppModules.GetInstance<RemotePictureCache>().GetTexture(avatarUrl, true) : null; }
        }

        public bool hasUserPicture { get { return userPicture != null; } }

        /// <summary>
        /// Subscribed only while enabled, so each RemotePictureCache change calls
        /// OnBehaviourUpdated on an active view.
        /// </summary>
        private void OnEnable()
        {
            RemotePictureCache.dataChanged += OnBehaviourUpdated;
        }

        private void OnDisable()
        {
            RemotePictureCache.dataChanged -= OnBehaviourUpdated;
        }
    }
}
