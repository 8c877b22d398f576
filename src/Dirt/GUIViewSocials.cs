/*
 * View that lists social platforms with a supported implementation, along with the subset flagged
 * to show in the menu. Both lists are taken from the database through a static CachedQueries that
 * all instances share.
 */
namespace Vellatix.Dirt
{
    using Social;

    public class GUIViewSocials : GUIView
    {
        private static CachedQueries _queries = new CachedQueries();

        public SocialPlatformInfo[] platforms
        {
            get { return _queries.Query(FindPlatforms); }
        }

        public bool hasPlatforms
        {
            // False when no platform has a supported implementation; the query is asked again for
            // this check.
            get { return platforms.Length > 0; }
        }

        public GameSocialPlatformInfo[] menuPlatforms
        {
            get { return _queries.Query(FindMenuPlatforms); }
        }

        private static SocialPlatformInfo[] FindPlatforms()
        {
            // The array is typed as the base SocialPlatformInfo but holds only
            // GameSocialPlatformInfo items.
            return DB.GetItems<GameSocialPlatformInfo>().Where(ImplementationUtils.HasSupportedImplementation).ToArray();
        }

        private static GameSocialPlatformInfo[] FindMenuPlatforms()
        {
            return DB.GetItems<GameSocialPlatformInfo>().Where(s => s.showInMenu && ImplementationUtils.HasSupportedImplementation(s)).ToArray();
        }
    }
}
