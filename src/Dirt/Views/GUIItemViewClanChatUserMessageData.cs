/*
 * View for a plain text chat message. It retypes messageData to ChatUserMessage to reach the text,
 * while inherited members still read the item as BaseUserMessage.
 */
namespace Vellatix.Dirt.Views
{
    using Vellatix.Dirt.ChatMessages;

    public class GUIItemViewClanChatUserMessageData : GUIItemViewBaseChatMessageFromUser
    {
        public ChatUserMessage messageData
        {
            get
            {
                return this.GetItem<ChatUserMessage>();
            }
        }

        public string text
        {
            get
            {
                return this.messageData.text;
            }
        }
    }
}
