/*
 * Item view for one suit that looks up, on each read, the player's profile entry for that suit and
 * the suit's styles.
 */
namespace Vellatix.Dirt
{
	public class GUIItemViewSuitInfo : GUIDBItemView
	{
		public RiderSuitInfo suitInfo { get { return GetItem<RiderSuitInfo>(); } }
		public ProfileSuitEntry suitEntry { get { return AppModules.GetInstance<ProfileRiders>().GetSuitEntry(suitInfo); } }

		public RiderSuitStyleInfo[] styles { get { return RiderInfoUtils.GetStyles(suitInfo); } }
	}
}
