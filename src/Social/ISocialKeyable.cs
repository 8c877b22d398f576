using System.Collections.Generic;

namespace Vellatix.Social
{
    /// <summary>
    /// An item known to social platforms under platform-specific keys.
    /// </summary>
    public interface ISocialKeyable
    {
        string name { get; }

        IEnumerable<SocialPlatformKey> GetSocialKeys();
    }
}
