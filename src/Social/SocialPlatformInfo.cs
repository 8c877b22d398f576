/*
 * Data-less DB item used as the key that identifies one social platform.
 */
namespace Vellatix.Social
{
    [DBPrefab(typeof(SocialBase), true)]
    public class SocialPlatformInfo : DBItem
    {
    }
}
