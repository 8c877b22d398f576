/*
 * Hangar point that also holds a database item reference.
 */
namespace Vellatix.Dirt
{
	public class HangarItemPoint : HangarPoint
	{
		public DBItem item;
	}
}
