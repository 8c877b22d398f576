/*
 * List item view for a chat message sent by a user. It exposes the message's ids and time and
 * looks up the sender's data in UserDataCache on every access. It redraws on
 * UserDataCache.dataChanged, so bound fields are read again when the cache changes. The local
 * player's own messages are found by comparing the sender id with the ServerProfile id.
 */
namespace Vellatix.Dirt.Views
{
    using System;

    using Vellatix.Dirt.ChatMessages;

    public class GUIItemViewBaseChatMessageFromUser : GUIItemView
    {
        public BaseUserMessage messageData
        {
            get
            {
                return this.GetItem<BaseUserMessage>();
            }
        }

        public string clanId
        {
            get
            {
                return this.messageData.clanId;
            }
        }

        public string userId
        {
            get
            {
                return this.messageData.userId;
            }
        }

        public DateTime createdAt
        {
            get
            {
                return this.messageData.createdAt;
            }
        }

        public float secondsElapsed
        {
            get
            {
                // Age of the message in seconds on the server clock, computed again on each read.
                return SyncTime.serverTimer.GetElapsedSeconds(this.createdAt);
            }
        }

        public IUserData userData
        {
            get
            {
                return AppModules.GetInstance<UserDataCache>().GetData(this.userId, true);
            }
        }

        public bool hasUserData
        {
            get
            {
                // Reads through userData, so each call is a fresh cache lookup.
                return this.userData != null;
            }
        }

        public bool isLocalPlayerMessage
        {
            get
            {
                return AppModules.GetInstance<ServerProfile>().serverId == this.userId;
            }
        }

        private void OnEnable()
        {
            UserDataCache.dataChanged += this.OnBehaviourUpdated;
        }

        private void OnDisable()
        {
            UserDataCache.dataChanged -= this.OnBehaviourUpdated;
        }
    }
}
