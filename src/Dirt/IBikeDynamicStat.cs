/*
 * Object whose stats are computed from BikeData and can be released.
 */
namespace Vellatix.Dirt
{
	public interface IBikeDynamicStat
	{
		void CalculateStats (BikeData bikeData);
		void ReleaseStats ();
	}
}
