/*
 * Database entry for a RuntimeTool prefab, carrying an enabled flag and the platforms it applies
 * to.
 */
using Vellatix;
[DBPrefab(typeof (RuntimeTool))]
public class RuntimeToolInfo : DBItem, IAppPlatformable
{
	public bool enabled;
	public ImplementationAppPlatforms appPlatforms;

	ImplementationAppPlatforms IAppPlatformable.platforms
	{
		get { return appPlatforms; }
	}
}
