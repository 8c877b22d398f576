/*
 * Detailed clan view that adds the member list and what the local player may do with it. Online
 * counts come from ClanChat, the local member is found by scanning the members, and editing is
 * offered only to the Owner role.
 */
namespace Vellatix.Dirt.Views
{
    using System.Collections.Generic;
    using System.Linq;

    public class GUIItemViewIClanDataDetails : GUIItemViewIClanData
    {
        public IClanDataDetails clanData
        {
            get
            {
                // Retypes the item to the detailed interface; inherited members still read it as
                // IClanData.
                return this.GetItem<IClanDataDetails>();
            }
        }

        public List<IClanMember> members
        {
            get
            {
                return this.clanData.members;
            }
        }

        public int onlineMemberCount
        {
            get
            {
                ClanChat chat = AppModules.GetInstance<ClanChat>();
                // Counts the members whose id ClanChat reports as online, for example 3 of 10.
                return this.members.Count(m => chat.IsMemberOnline(m.id));
            }
        }

        public IClanMember localMember
        {
            get
            {
                // Members without loaded userData are skipped, so the result is null until the
                // local player's data is present.
                return this.members.FirstOrDefault(m => m.userData != null && m.userData.IsLocalPlayer());
            }
        }

        public bool canEditClanData
        {
            get
            {
                // Only the Owner role passes. A null localMember goes through SafeGet instead of
                // being dereferenced.
                return this.localMember.SafeGet(m => m.role == ClanMemberRoleCode.Owner);
            }
        }

        private void OnEnable()
        {
            Clans.currentClanChanged += this.OnBehaviourUpdated;
            Clans.currentClanDataChanged += this.OnBehaviourUpdated;
        }

        private void OnDisable()
        {
            Clans.currentClanChanged -= this.OnBehaviourUpdated;
            Clans.currentClanDataChanged -= this.OnBehaviourUpdated;
        }
    }
}
