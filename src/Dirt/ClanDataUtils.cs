/*
 * Tells whether a clan summary is the player's current clan by comparing ids; it returns false
 * when there is no current clan or its id is null or empty, so an empty id never matches.
 */
using System;

namespace Vellatix.Dirt {
	public static class ClanDataUtils {
		public static Boolean IsLocalClan(this IClanShortData data) {
			var clans = AppModules.GetInstance<Clans>();
			if (!clans.hasCurrentClan) return false;
			var currentClanId = clans.currentClanData.id;
			if (String.IsNullOrEmpty(currentClanId)) { return false; }
			return data.id == currentClanId;
		}
	}
}
