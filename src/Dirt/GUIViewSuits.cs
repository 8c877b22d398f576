/*
 * Gives the view the sorted suits as a new array on every read.
 */
namespace Vellatix.Dirt
{
	public class GUIViewSuits : GUIView
	{
		public RiderSuitInfo[] suits { get { return RiderSuitInfoUtils.sortedSuits.ToArray(); } }
	}
}
