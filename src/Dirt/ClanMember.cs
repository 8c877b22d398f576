/*
 * Plain holder for one clan member: callers fill the public fields directly, and IClanMember users
 * see them read-only through explicit interface properties that return the same fields.
 */
namespace Vellatix.Dirt
{
    public class ClanMember : IClanMember
    {
        public string id;

        public ClanMemberRoleCode role;

        public IClanData clanData;

        /// <summary>
        /// May be left null; GUIItemViewIClanMember then falls back to UserDataCache.
        /// </summary>
        public IUserData userData;

        string IClanMember.id
        {
            get
            {
                return this.id;
            }
        }

        ClanMemberRoleCode IClanMember.role
        {
            get
            {
                return this.role;
            }
        }

        IClanData IClanMember.clanData
        {
            get
            {
                return this.clanData;
            }
        }

        IUserData IClanMember.userData
        {
            get
            {
                return this.userData;
            }
        }
    }
}
