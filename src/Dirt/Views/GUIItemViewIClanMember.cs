/*
 * Item view for one clan member: its id, role, online state from ClanChat, whether it is the local
 * player, and its user data. It redraws when cached user data, online status or the current clan's
 * data change.
 */
namespace Vellatix.Dirt.Views
{
    public class GUIItemViewIClanMember : GUIItemView
    {
        public IClanMember clanMember
        {
            get
            {
                return this.GetItem<IClanMember>();
            }
        }

        public string userId
        {
            get
            {
                // The member id serves as the user id for the online and local player checks.
                return this.clanMember.id;
            }
        }

        public bool online
        {
            get
            {
                return AppModules.GetInstance<ClanChat>().IsMemberOnline(this.userId);
            }
        }

        public bool isLocalPlayer
        {
            get
            {
                return this.userId == AppModules.GetInstance<ServerProfile>().serverId;
            }
        }

        public IUserData userData
        {
            get
            {
                // Uses the user data embedded in the member when present and asks UserDataCache
                // only otherwise. Members without embedded data are filled in by a redraw after
                // the cache changes.
                return this.clanMember.userData ?? AppModules.GetInstance<UserDataCache>().GetData(this.userId, true);
            }
        }

        public ClanMemberRoleCode role
        {
            get
            {
                return this.clanMember.role;
            }
        }

        public bool hasUserData
        {
            get
            {
                return this.userData != null;
            }
        }

        private void OnEnable()
        {
            UserDataCache.dataChanged += this.OnBehaviourUpdated;
            ClanChat.onlineChanged += this.OnBehaviourUpdated;
            Clans.currentClanDataChanged += this.OnBehaviourUpdated;
        }

        private void OnDisable()
        {
            UserDataCache.dataChanged -= this.OnBehaviourUpdated;
            ClanChat.onlineChanged -= this.OnBehaviourUpdated;
            Clans.currentClanDataChanged -= this.OnBehaviourUpdated;
        }
    }
}
