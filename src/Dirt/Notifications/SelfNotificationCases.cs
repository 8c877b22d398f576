/*
 * Schedules one notification per case slot whose case is unlocking, timed at its remaining unlock
 * seconds truncated to an int.
 */
namespace Vellatix.Dirt.Notifications
{
	public class SelfNotificationCases : SelfNotification
	{
		public override void CreateNotification()
		{
			GameCases instance = AppModules.GetInstance<GameCases>();
			foreach (GameCaseSlotInfo info in DB.GetItems<GameCaseSlotInfo>())
			{
				GameCaseSlotEntry slotEntry = instance.GetSlotEntry(info);
				if (slotEntry.hasCase && slotEntry.unlocking)
				{
					this.Create((int)slotEntry.unlockTimeLeft);
				}
			}
		}
	}
}
