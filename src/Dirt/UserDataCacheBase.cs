/*
 * Server cache base that answers lookups for the local player's id with LocalPlayerData instead of
 * decoded server data.
 */
using Vellatix;
using Vellatix.Json;

namespace Vellatix.Dirt
{
    public class UserDataCacheBase<T, TInstance> : ServerItemCache<T, TInstance>
        where T : IUserShortData
        where TInstance : IJsonDecoding, T
    {
        public IUserShortData localPlayerData { get { return LocalPlayerData.instance; } }

        protected override bool CheckData(string id, out T data)
        {
            if (localPlayerData.id == id)
            {
                // The cast requires LocalPlayerData to implement T. Otherwise it throws
                // InvalidCastException.
                data = (T)localPlayerData;
                return true;
            }

            data = default(T);
            return false;
        }
    }
}
