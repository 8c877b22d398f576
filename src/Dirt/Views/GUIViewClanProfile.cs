/*
 * Screen view showing one clan's profile by id. The id comes from the opening parameters or from
 * saved view state under the key clanId. The details are looked up in ClanDataDetailsCache on
 * every read, and the view redraws when the cache or the current clan changes.
 */
namespace Vellatix.Dirt.Views
{
    using Vellatix.Json;

    public class GUIViewClanProfile : GUIView
    {
        private string _clanId;

        public IClanDataDetails clanData
        {
            get
            {
                return AppModules.GetInstance<ClanDataDetailsCache>().GetData(this._clanId, true);
            }
        }

        public bool hasClanData
        {
            get
            {
                return this.clanData != null;
            }
        }

        public bool isCurrent
        {
            get
            {
                // Checks hasClanData first so IsLocalClan is not called on null; this reads the
                // cache twice.
                return this.hasClanData && this.clanData.IsLocalClan();
            }
        }

        public override void OnParams(object[] args)
        {
            // Expects at least one non-null argument: an empty array throws
            // IndexOutOfRangeException and a null first element throws NullReferenceException.
            this._clanId = args[0].ToString();
        }

        public override void OnLoadData(Hash hash)
        {
            // When no id was saved, the id is an empty string.
            this._clanId = hash.GetString("clanId", string.Empty);
        }

        public override void OnSaveData(Hash hash)
        {
            hash.Set("clanId", this._clanId);
        }

        private void OnEnable()
        {
            Clans.currentClanChanged += this.OnClanChanged;
            Clans.currentClanDataChanged += this.OnClanChanged;
            ClanDataDetailsCache.dataChanged += this.OnBehaviourUpdated;
        }

        private void OnDisable()
        {
            Clans.currentClanChanged -= this.OnClanChanged;
            Clans.currentClanDataChanged -= this.OnClanChanged;
            ClanDataDetailsCache.dataChanged -= this.OnBehaviourUpdated;
        }

        private void OnClanChanged()
        {
            this.OnBehaviourUpdated();
        }
    }
}
