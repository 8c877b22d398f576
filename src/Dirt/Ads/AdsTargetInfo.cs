/*
 * A place in the game that rewards watching an ad (daily bonus, game case timer skip): the server
 * command that grants the reward once the ad was shown.
 */
namespace Vellatix.Dirt.Ads
{
	public class AdsTargetInfo : DBItem
	{
		[NotNullField]
		public GameServerCommandInfo commandInfo;
	}
}
