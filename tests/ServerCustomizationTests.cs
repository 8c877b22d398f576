using System.Linq;
using SimpleJson;
using Vellatix.Dirt;
using Xunit;

namespace Vellatix.Tests
{
	// B7 through the customization: an edit is saved with its ServerProfile.Change* command when it is hidden, and the
	// profile shows what the answer's changes hold.
	public class ServerCustomizationTests : AppTestBase
	{
		[Fact]
		public void CustomizationEditSendsItsCommandOnHide()
		{
			JsonObject request = null;
			BootOnline(s => s.SetAnswer("connector.profile.changeUserAvatar", r =>
			{
				request = r;
				var reply = new JsonObject();
				reply["result"] = true;
				reply["changes"] = new JsonObject { ["userAvatar"] = r["item"] };
				return reply;
			}));
			var customization = ProfileCustomization.instance;
			var avatar = AvatarInfoUtils.avatars.First(a => a != Profile.instance.userAvatarInfo);

			customization.Show();
			customization.avatarInfo = avatar;
			customization.Hide();

			RunUntil(() => request != null, "the edit was not sent");
			Assert.Equal(avatar.name, request["item"]);
			RunUntil(() => Profile.instance.userAvatarInfo == avatar, "the profile does not show the picked avatar");
		}
	}
}
