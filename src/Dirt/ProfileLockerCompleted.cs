/*
 * Locker progress for completable items: 1 when the item's entry is completed, 0 otherwise. Items
 * that are not ICompletable make the cast throw.
 */
using System;

namespace Vellatix.Dirt
{
	public class ProfileLockerCompleted : ProfileLocker 
	{
		#region Parameters

		public bool inverse;

		#endregion

		#region Methods

		public override int GetCurrentProgress (DBItem item)
		{
			var target = ((ICompletable) item).GetEntry();
			var val = target.completed;
			return val ? 1 : 0;
		}

		public override Type GetTargetType ()
		{
			return typeof(ICompletable);
		}

		#endregion
	}
}
