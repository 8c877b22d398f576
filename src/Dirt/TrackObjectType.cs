/*
 * Kinds of track objects, numbered from None at 0 to Other at 5.
 */
namespace Vellatix.Dirt
{
	public enum TrackObjectType
	{
	    None = 0,
	    TrackStart   = 1,
	    TrackFinsih  = 2,
	    TrackItem	 = 3,
	    TrackBackground = 4,
	    Other = 5
	}
}
