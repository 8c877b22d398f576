/*
 * Top clan screen view. It shows whether the player has a clan, lets them leave it and can clear
 * the clan details cache; it redraws when the current clan or its data changes.
 */
namespace Vellatix.Dirt.Views
{
    public class GUIViewClans : GUIView
    {
        public Clans module
        {
            get
            {
                return AppModules.GetInstance<Clans>();
            }
        }

        public IClanData currentClanData
        {
            get
            {
                return this.module.currentClanData;
            }
        }

        public bool hasClan
        {
            get
            {
                // With no current clan data, the player is treated as having no clan.
                return this.currentClanData != null;
            }
        }

        private void OnEnable()
        {
            Clans.currentClanChanged += this.OnBehaviourUpdated;
            Clans.currentClanDataChanged += this.OnBehaviourUpdated;
        }

        private void OnDisable()
        {
            Clans.currentClanChanged -= this.OnBehaviourUpdated;
            Clans.currentClanDataChanged -= this.OnBehaviourUpdated;
        }

        public void LeaveClan()
        {
            this.module.LeaveClan();
        }

        public void ClearClanDataCache()
        {
            // Clears every cached clan detail entry, not only the current clan's.
            AppModules.GetInstance<ClanDataDetailsCache>().ClearAll();
        }
    }
}
