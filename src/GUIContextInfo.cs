/*
 * Database item for a context, tagged with GUIContext as its prefab type.
 */
namespace Vellatix
{
	[DBPrefab(typeof(GUIContext))]
	public class GUIContextInfo : GUIFormInfo
	{
	}
}
