/*
 * List item view for an active clan quest. It adds the experience reward to the shared quest view
 * and redraws whenever ClanQuests reports new quest data.
 */
namespace Vellatix.Dirt.Views
{
    public class GUIItemViewClanQuestData : GUIItemViewIQuestData
    {
        public ClanQuestData questData
        {
            get
            {
                return this.GetItem<ClanQuestData>();
            }
        }

        public int rewardExperience
        {
            get
            {
                return this.questData.rewardExperience;
            }
        }

        private void OnEnable()
        {
            ClanQuests.questChanged += this.OnBehaviourUpdated;
        }

        private void OnDisable()
        {
            ClanQuests.questChanged -= this.OnBehaviourUpdated;
        }
    }
}
