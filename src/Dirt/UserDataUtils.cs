/*
 * Extension helpers that compare a user against the local player: identity by server id, clan
 * membership and clan management rights.
 */
using Vellatix;

namespace Vellatix.Dirt
{
    public static class UserDataUtils
    {
        public static bool IsLocalPlayer(this IUserShortData data)
        {
            var serverProfile = AppModules.GetInstance<ServerProfile>();
            var id = serverProfile.serverId;
            // An empty local server id never matches, so even a user with an empty id is not
            // treated as local.
            return !string.IsNullOrEmpty(id) && data.id == id;
        }

        public static bool InClan(this IUserDataClan data)
        {
            return data.clanData != null;
        }

        public static bool InSameClan(this IUserDataClan data)
        {
            var localPlayer = LocalPlayerData.instance;
            // Compares the local player's clan id with the id in the other user's clan data.
            return localPlayer.InClan() && data.InClan() && localPlayer.clanId == data.clanData.id;
        }

        public static bool CanManageClanMember(this IUserDataClan data)
        {
            if (!data.InSameClan())
            {
                return false;
            }

            var localPlayer = LocalPlayerData.instance;
            var clanData = AppModules.GetInstance<Clans>().currentClanData;

            if (clanData == null)
                return false;

            var localPlayerMember = clanData.members.FirstOrDefault(m => m.id == localPlayer.id);
            var otherPlayerMember = clanData.members.FirstOrDefault(m => m.id == data.id);

            // The local member's role must be strictly higher, so role 2 over role 1 allows
            // management and equal roles do not. If either member is missing from the list,
            // management is denied.
            return localPlayerMember != null && otherPlayerMember != null && localPlayerMember.role > otherPlayerMember.role;
        }
    }
}
