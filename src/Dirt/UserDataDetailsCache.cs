/*
 * Cache for full user profiles that stores decoded UserDataDetails instances exposed as
 * IUserDataDetails.
 */
using Vellatix;

namespace Vellatix.Dirt
{
    public class UserDataDetailsCache : UserDataCacheBase<IUserDataDetails, UserDataDetails>
    {
    }
}
