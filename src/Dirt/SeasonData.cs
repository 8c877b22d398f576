/*
 * Holds one season decoded from server JSON: its number, two timestamps and its divisions.
 * closedAt ends the active season, and finishedAt is the time RankedSeasons waits for before
 * fetching the next one. Both countdowns are read from the synced server timer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Vellatix.Json;

namespace Vellatix.Dirt
{
	public class SeasonData : IJsonDecoding
	{		
		public int index;
		public DateTime closedAt;
		public DateTime finishedAt;
		public SeasonDivisionData[] divisions;

		public float secondsBeforeEnd
		{ get { return SyncTime.serverTimer.GetLeftSeconds(closedAt); } }
		
		public float secondBeforeNextStart
		{ get { return SyncTime.serverTimer.GetLeftSeconds(finishedAt); } }

		public bool seasonIsActive
		{ get { return secondsBeforeEnd > 0; } }
		
		void IJsonDecoding.Decode(IDictionary<string, object> jsonObject)
		{
			// -1 when the number is absent.
			index = jsonObject.GetInt32("number", -1);
			closedAt = jsonObject.GetDateTime("closedAt");
			finishedAt = jsonObject.GetDateTime("finishedAt");
			divisions = jsonObject.GetDecodings<SeasonDivisionData>("divisions").ToArray();
		}
	}
}
