/*
 * Boots the game and checks that the remote notifications module registered with a test- id and no
 * error. It then feeds two platform notifications in through SendMessage.
 */
using System.Collections.Generic;
using UnityEngine;
using Vellatix.Dirt;
using Vellatix.Notifications;
using Xunit;

namespace Vellatix.Tests
{
	public class SocialRemoteNotificationsTests : AppTestBase
	{
		[Fact]
		public void RegistrationCompletesAndReceivedInvitationReachesTheGame()
		{
			Boot();
			var notifications = AppModules.GetInstance<RemoteNotifications>();
			Assert.True(notifications.isInited);
			Assert.StartsWith("test-", notifications.registrationId);
			Assert.Null(notifications.registrationError);

			var invitedBy = new List<string>();
			var received = new List<RemoteNotificationData>();
			GameRemoteNotifications.notifiedMultiplayerInvitation += invitedBy.Add;
			RemoteNotifications.remoteNotificationReceived += received.Add;
			try
			{
				// Only the payload with mpInvite raises the invitation, with its senderName; both
				// payloads raise the general received event.
				notifications.SendMessage("PlatformNotificationReceived",
					new Dictionary<string, object> { { "mpInvite", "1" }, { "senderName", "Rider7" } });
				notifications.SendMessage("PlatformNotificationReceived",
					new Dictionary<string, object> { { "senderName", "Other" } });
			}
			finally
			{
				// Both events are static, so the handlers are removed in finally.
				GameRemoteNotifications.notifiedMultiplayerInvitation -= invitedBy.Add;
				RemoteNotifications.remoteNotificationReceived -= received.Add;
			}

			Assert.Equal(new[] { "Rider7" }, invitedBy);
			Assert.Equal(2, received.Count);
		}
	}
}
