/*
 * Profile screen for one user id. The id comes from view parameters or saved view data, and
 * userData is fetched from UserDataDetailsCache on each access. Clan and cache change events call
 * OnBehaviourUpdated, so the screen follows loaded data and membership changes.
 */
using Vellatix;
using Vellatix.Dirt.Views;
using Vellatix.Json;

namespace Vellatix.Dirt.Views
{
    public class GUIViewUserProfile : GUIView
    {
        private string _profileId;

        public IUserDataDetails userData { get { return AppModules.GetInstance<UserDataDetailsCache>().GetData(_profileId, true); } }
        
        public bool hasUserData { get { return userData != null; } }

        public bool isCurrent { get { return hasUserData && userData.IsLocalPlayer(); } }

        public override void OnParams(object[] args)
        {
            // Takes the first argument's string form, so args must hold at least one element.
            _profileId = args[0].ToString();
        }

        public override void OnLoadData(Hash hash)
        {
            // The profile id is stored under the "clanId" key. OnSaveData writes the same key, so
            // the two methods must stay matched.
            _profileId = hash.GetString("clanId");
        }

        public override void OnSaveData(Hash hash)
        {
            hash.Set("clanId", _profileId);
        }

        #region MonoBehaviour

        private void OnEnable()
        {
            Clans.currentClanChanged += OnClanChanged;
            Clans.currentClanDataChanged += OnClanChanged;
            UserDataDetailsCache.dataChanged += OnBehaviourUpdated;
        }

        private void OnDisable()
        {
            Clans.currentClanChanged -= OnClanChanged;
            Clans.currentClanDataChanged -= OnClanChanged;
            UserDataDetailsCache.dataChanged -= OnBehaviourUpdated;
        }

        private void OnClanChanged()
        {
            OnBehaviourUpdated();
        }
        #endregion
    }
}
