/*
 * Form view for creating or editing a clan. Every field reads and writes the ClanData exposed by
 * the ClanCreator module, each setter then calls MarkAsChanged, and the per-field validity flags
 * come from the creator. The view redraws on ClanCreator.clanDataChanged. CreateClan and SaveClan
 * hand that same ClanData to the Clans module.
 */
namespace Vellatix.Dirt
{
    public class GUIViewCreateClan : GUIView
    {
        public ClanCreator creater
        {
            get
            {
                return AppModules.GetInstance<ClanCreator>();
            }
        }

        /// <summary>
        /// The setters below write into the object this property returns.
        /// </summary>
        public ClanData clanData
        {
            get
            {
                return this.creater.clanData;
            }
        }

        /// <summary>
        /// The creator's overall verdict; the flags for name, description, logo, country and rating
        /// below report each field on its own.
        /// </summary>
        public bool clanDataCorrect
        {
            get
            {
                return this.creater.clanDataIsCorrect;
            }
        }

        public string clanName
        {
            get
            {
                return this.clanData.name;
            }

            set
            {
                this.clanData.name = value;
                // Each setter writes the field first and then calls MarkAsChanged, so the creator
                // is told only after the new value is in place.
                this.creater.MarkAsChanged();
            }
        }

        public bool nameIsCorrect
        {
            get
            {
                return this.creater.nameIsCorrect;
            }
        }

        public string clanDescription
        {
            get
            {
                return this.clanData.description;
            }

            set
            {
                this.clanData.description = value;
                this.creater.MarkAsChanged();
            }
        }

        public bool descriptionIsCorrect
        {
            get
            {
                return this.creater.descriptionIsCorrect;
            }
        }

        public ClanLogoInfo clanLogo
        {
            get
            {
                return this.clanData.logo;
            }

            set
            {
                this.clanData.logo = value;
                this.creater.MarkAsChanged();
            }
        }

        public bool logoIsCorrect
        {
            get
            {
                return this.creater.logoIsCorrect;
            }
        }

        public CountryInfo clanCountry
        {
            get
            {
                return this.clanData.country;
            }

            set
            {
                this.clanData.country = value;
                this.creater.MarkAsChanged();
            }
        }

        public bool countryIsCorrect
        {
            get
            {
                return this.creater.countryIsCorrect;
            }
        }

        /// <summary>
        /// Stored as ratingRestriction, which GUIItemViewIClanData compares with the player's
        /// rating in enoughRatingToJoin.
        /// </summary>
        public int clanRatingResctriction
        {
            get
            {
                return this.clanData.ratingRestriction;
            }

            set
            {
                this.clanData.ratingRestriction = value;
                this.creater.MarkAsChanged();
            }
        }

        public bool ratingRestrictionIsCorrect
        {
            get
            {
                return this.creater.ratingRestrictionIsCorrect;
            }
        }

        public bool privateClan
        {
            get
            {
                return this.clanData.privateMode;
            }

            set
            {
                this.clanData.privateMode = value;
                this.creater.MarkAsChanged();
            }
        }

        private void OnEnable()
        {
            ClanCreator.clanDataChanged += this.OnBehaviourUpdated;
        }

        private void OnDisable()
        {
            ClanCreator.clanDataChanged -= this.OnBehaviourUpdated;
        }

        public void ChangePrivateMode()
        {
            // Goes through the property so the toggle also calls MarkAsChanged.
            this.privateClan = !this.privateClan;
        }

        public void ResetClanData()
        {
            AppModules.GetInstance<ClanCreator>().ResetClanData();
        }

        public void CreateClan()
        {
            // Creating and saving differ only in which Clans call receives the form data.
            AppModules.GetInstance<Clans>().CreateClan(this.clanData);
        }

        public void SaveClan()
        {
            AppModules.GetInstance<Clans>().EditClanData(this.clanData);
        }
    }
}
