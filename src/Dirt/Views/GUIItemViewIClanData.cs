/*
 * List item view for a clan summary, exposing its identity, member counts, country, rating and
 * privacy for binding. It also answers two questions about the local player: whether this is their
 * clan and whether their rating meets the clan's restriction. JoinClan hands the data to the Clans
 * module, and the view redraws when the current clan or its data changes.
 */
namespace Vellatix.Dirt.Views
{
    public class GUIItemViewIClanData : GUIItemView
    {
        public IClanData clanData
        {
            get
            {
                return this.GetItem<IClanData>();
            }
        }

        public string id
        {
            get
            {
                return this.clanData.id;
            }
        }

        public string clanName
        {
            get
            {
                return this.clanData.name;
            }
        }

        public ClanLogoInfo clanLogo
        {
            get
            {
                return this.clanData.logo;
            }
        }

        public int memberCount
        {
            get
            {
                return this.clanData.memberCount;
            }
        }

        public int maxMemberCount
        {
            get
            {
                return this.clanData.maxMemberCount;
            }
        }

        public bool isFullOfMembers
        {
            get
            {
                // With 30 members and a cap of 30 the clan reads as full, and so does any clan
                // whose cap is 0.
                return this.memberCount >= this.maxMemberCount;
            }
        }

        public CountryInfo country
        {
            get
            {
                return this.clanData.country;
            }
        }

        public int rating
        {
            get
            {
                return this.clanData.rating;
            }
        }

        public int ratingRestriction
        {
            get
            {
                return this.clanData.ratingRestriction;
            }
        }

        public string clanDescription
        {
            get
            {
                return this.clanData.description;
            }
        }

        public bool isPrivateClan
        {
            get
            {
                return this.clanData.privateMode;
            }
        }

        public bool isCurrentClan
        {
            get
            {
                return this.clanData.IsLocalClan();
            }
        }

        public bool enoughRatingToJoin
        {
            get
            {
                // The comparison is inclusive: a restriction of 1200 with a player rating of 1200
                // passes.
                return Profile.instance.rating >= this.ratingRestriction;
            }
        }

        public void JoinClan()
        {
            AppModules.GetInstance<Clans>().JoinClan(this.clanData);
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
    }
}
