/*
 * Caches decoded clan details, and on creation swaps the UserData of any member who is the local
 * player for the shared LocalPlayerData instance, so that entry follows the live local profile.
 */
using System;

namespace Vellatix.Dirt {
	public class ClanDataDetailsCache: ServerItemCache<IClanDataDetails, ClanDataDetails> {
		protected override ClanDataDetails CreateInstance(System.Collections.Generic.IDictionary<String, Object> data) {
			var clanData = base.CreateInstance(data);
			clanData.members.SelectOfType<ClanMember>()
				.Where(m => m.userData != null && m.userData.IsLocalPlayer())
				.ForEach(m => m.userData = LocalPlayerData.instance);
			return clanData;
		}
	}
}
