/*
 * Finds an info's entry by asking the module from GetModule.
 */
namespace Vellatix.Dirt
{
	public static class PlayableInfoUtils
	{
		public static IPlayableBaseEntry GetEntry(this IPlayableInfo info)
		{
			return info.GetModule().GetItemEntry(info);
		}
	}
}
