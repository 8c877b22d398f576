/*
 * Item view that passes on a server notification's title and text, reading the item again on each
 * access.
 */
namespace Vellatix.Dirt
{
    public class GUIItemViewServerNotification : GUIItemView
    {
        public string title
        {
            get { return GetItem<ServerNotification>().title; }
        }

        public string text
        {
            get { return GetItem<ServerNotification>().text; }
        }
    }
}
