/*
 * Screen view for clan chat. It reads history state, online count and messages from the ClanChat
 * module each time they are bound, and keeps only the text being typed. It redraws when the clan,
 * its data, online status or messages change, subscribing in OnEnable and unsubscribing in
 * OnDisable.
 */
using System.Collections.Generic;

using UnityEngine;

namespace Vellatix.Dirt
{
    public class GUIViewClanChat : GUIView
    {
        /// <summary>
        /// The draft text belongs to this view and is not stored in ClanChat.
        /// </summary>
        private string _messageText;

        public ClanChat module
        {
            get
            {
                return AppModules.GetInstance<ClanChat>();
            }
        }

        public bool historyLoaded
        {
            get
            {
                return this.module.historyLoaded;
            }
        }

        public int onlineMemberCount
        {
            get
            {
                return this.module.onlineMemberCount;
            }
        }

        public List<IChatMessage> messages
        {
            get
            {
                return this.module.messages;
            }
        }

        public string messageText
        {
            get
            {
                return this._messageText;
            }

            set
            {
                this._messageText = value;
                // Redraws on every change, so bindings that read messageText see the new value.
                this.OnBehaviourUpdated();
            }
        }

        private void OnEnable()
        {
            Clans.currentClanChanged += this.OnBehaviourUpdated;
            Clans.currentClanDataChanged += this.OnBehaviourUpdated;
            ClanChat.onlineChanged += this.OnBehaviourUpdated;
            ClanChat.messagesChanged += this.OnBehaviourUpdated;
        }

        private void OnDisable()
        {
            Clans.currentClanChanged -= this.OnBehaviourUpdated;
            Clans.currentClanDataChanged -= this.OnBehaviourUpdated;
            ClanChat.onlineChanged -= this.OnBehaviourUpdated;
            ClanChat.messagesChanged -= this.OnBehaviourUpdated;
        }

        public void SendChatMessage()
        {
            this.module.SendChatMessage(this.messageText);
            // Clearing through the property instead of the field also triggers the redraw.
            this.messageText = string.Empty;
        }
    }
}
