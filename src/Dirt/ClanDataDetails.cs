/*
 * Extends ClanData with the member list, decoded from the "members" array. Each entry becomes a
 * UserData plus a role that defaults to Member.
 */
using System;
using System.Collections.Generic;
using Vellatix.Json;

namespace Vellatix.Dirt {
	public class ClanDataDetails: ClanData, IClanDataDetails {
		public List<IClanMember> members = new List<IClanMember>();

		List<IClanMember> IClanDataDetails.members { get { return members; } }

		public override void Decode(IDictionary<String, Object> jsonObject) {
			base.Decode(jsonObject);
			// Cleared first so that decoding again does not keep earlier members.
			members.Clear();
			if (jsonObject.ContainsKey("members")) {
				jsonObject.GetChildren<IDictionary<String, Object>>("members")
					.ForEach(jo => AddUser(jo.CreateDecoding<UserData>(), jo.GetEnum("role", ClanMemberRoleCode.Member)));
			}
		}

		public ClanMember AddUser(UserData userData, ClanMemberRoleCode role) {
			var m = AddUser(userData.id);
			m.role = role;
			m.userData = userData;
			return m;
		}

		public ClanMember AddUser(String memberId) {
			// Any member with the same id is removed first, so ids stay unique and re-adding
			// replaces rather than duplicates. memberCount then follows the list size, overriding
			// the decoded value.
			RemoveUser(memberId);
			ClanMember m;
			m = new ClanMember() { id = memberId, clanData = this };
			members.Add(m);
			memberCount = members.Count;
			return m;
		}

		public void RemoveUser(String memberId) {
			members.RemoveAll(m => m.id == memberId);
			memberCount = members.Count;
		}
	}
}
