/*
 * Item view for a user's clan membership. It exposes the clan, whether the local player may manage
 * this member, and a kick command through the Clans module.
 */
using Vellatix;
using Vellatix.Dirt.Views;

namespace Vellatix.Dirt.Views
{
    public class GUIItemViewIUserDataClan : GUIItemView
    {
        public IUserDataClan userData { get { return this.GetItem<IUserDataClan>(); } }

        public IClanData clanData { get { return userData.clanData; } }
        public bool hasClan { get { return clanData != null; } }

        public bool canManageClanMember { get { return userData.CanManageClanMember(); } }

        public void KickFromClan()
        {
            AppModules.GetInstance<Clans>().KickClanMember(userData.id);
        }

        #region MonoBehaviour

        /// <summary>
        /// While the view is enabled, both clan events call OnBehaviourUpdated, so the view updates
        /// when the local clan or its data changes.
        /// </summary>
        private void OnEnable()
        {
            Clans.currentClanChanged += OnBehaviourUpdated;
            Clans.currentClanDataChanged += OnBehaviourUpdated;
        }

        private void OnDisable()
        {
            Clans.currentClanChanged -= OnBehaviourUpdated;
            Clans.currentClanDataChanged -= OnBehaviourUpdated;
        }

        #endregion
    }
}
