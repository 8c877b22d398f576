/*
 * Locker progress read straight from a game counter's current count; the item must be a
 * GameCounterInfo, or the cast throws.
 */
using System;

namespace Vellatix.Dirt
{
	public class ProfileLockerGameCounter : ProfileLocker 
	{
		#region Methods

		public override int GetCurrentProgress (DBItem item)
		{
			var val = ((GameCounterInfo) item).GetCount();
			return val;
		}

		public override Type GetTargetType ()
		{
			return typeof(GameCounterInfo);
		}

		#endregion
	}
}
