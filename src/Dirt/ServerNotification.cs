/*
 * Plain title and text pair of a notification.
 */
namespace Vellatix.Dirt
{
	public class ServerNotification
	{
		public string title;

		public string text;
	}
}
