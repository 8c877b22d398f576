/*
 * Read-only clan views are layered by detail: short data adds a name and logo to an id, full data
 * adds membership, country, rating and privacy, and two extensions add either a member list or
 * level progress.
 */
using System.Collections.Generic;

namespace Vellatix.Dirt
{
    public enum ClanMemberRoleCode
    {
        /// <summary>
        /// Role values rise from Member to Owner with gaps between them, so roles can be compared
        /// numerically.
        /// </summary>
        Member				= 0,

        Moderator			= 5,
        Owner				= 10,
    }

    public interface IClanShortData : IServerItem
    {
        string name { get; }

        ClanLogoInfo logo { get; }
    }

    public interface IClanData : IClanShortData, IServerItem
    {
        int memberCount { get; }
        int maxMemberCount { get; }

        CountryInfo country { get; }

        int ratingRestriction { get; }

        string description { get; }

        bool privateMode { get; }

        int rating { get; }
    }

    public interface IClanDataDetails : IClanData, IClanShortData, IServerItem
    {
        List<IClanMember> members { get; }
    }

    public interface IClanDataLevel : IClanData, IClanShortData, IServerItem
    {
        int level { get; }

        int exp { get; }
        int nextLevelExp { get; }
    }

    public interface IClanMember
    {
        string id { get; }

        ClanMemberRoleCode role { get; }

		/// <summary>
		/// A member links to both its clan and its user record.
		/// </summary>
		IClanData clanData { get; }
		IUserData userData { get; }
    }
}
