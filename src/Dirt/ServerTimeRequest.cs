/*
 * Carries one timed server-time query that a coroutine can yield on until Finish marks it done.
 */
using UnityEngine;
using System;

namespace Vellatix.Dirt
{
	public class ServerTimeRequest : CustomYieldInstruction
	{
		public bool done;
		public bool success;
		public DateTime serverTime;
		public DateTime startedAt;
		public DateTime finishedAt;

		public long lengthMS
		{
			get 
			{
				// Round trip in whole milliseconds, truncated: 80.9 ms becomes 80.
				return (long)(finishedAt - startedAt).TotalMilliseconds;
			}
		}
		public override bool keepWaiting 
		{ 
			get
			{ 
				return !done;
			} 
		}
		public void Finish(bool success, DateTime serverTime)
		{
			this.done = true;
			this.success = success;
			this.serverTime = serverTime;
		}
	}
}
