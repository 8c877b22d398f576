/*
 * Alternative version of a target item, selected by platform and priority.
 */
namespace Vellatix
{
    public class ImplementationInfo : DBItem, IAppPlatformable
    {
        [NotNullField]
        public DBItem target;
        public int priority;
        public ImplementationAppPlatforms appPlatforms;

        ImplementationAppPlatforms IAppPlatformable.platforms { get { return appPlatforms; } }
    }
}
