/*
 * Cache for short user data that stores decoded UserData instances exposed as IUserData.
 */
using Vellatix;

namespace Vellatix.Dirt
{
    public class UserDataCache : UserDataCacheBase<IUserData, UserData>
    {
    }
}
