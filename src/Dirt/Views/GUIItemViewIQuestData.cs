/*
 * Base item view of a quest given as IQuestData (profile and clan quests): the quest and its type.
 */
namespace Vellatix.Dirt.Views
{
	public class GUIItemViewIQuestData : GUIItemView
	{
		public IQuestData questData
		{
			get { return GetItem<IQuestData>(); }
		}

		public QuestTypeInfo questType
		{
			get { return questData.questType; }
		}
	}
}
