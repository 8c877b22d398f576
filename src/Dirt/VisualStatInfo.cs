/*
 * Stat subtype that adds no fields but is titled by its Title text.
 */
namespace Vellatix.Dirt
{
	[DBText("Title")]
	public class VisualStatInfo : StatInfo
	{
		
	}
}
