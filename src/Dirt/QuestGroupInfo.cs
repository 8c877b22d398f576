/*
 * Database record for a quest group: a tutorial flag, an index, non-empty drafts, a cooldown and a
 * quest count; its completion entry comes from ProfileQuests.
 */
namespace Vellatix.Dirt
{
	public class QuestGroupInfo : DBItem, ICompletable, IUnique
	{
		[DBItemMetaField]
		public bool				tutorial;
		[DBItemMetaField]
		public int				index;
		[DBItemMetaField]
		[NotNullField]
		[NotEmptyFiled]
		public QuestDraftData[]	drafts;
		[DBItemMetaField]
		public float			newQuestCooldown;
		[DBItemMetaField]
		public int				questCount;

		//#ICompletable
		ICompletableEntry	ICompletable.GetEntry()
		{
			return AppModules.GetInstance<ProfileQuests>().GetEntry( this );
		}

		//#IUnique
		string	IUnique.name => base.name;
	}
}
