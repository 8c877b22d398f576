/*
 * Extends the user item view with detailed profile fields. Its userData reads the bound item as
 * IUserDataDetails and hides the base IUserData property.
 */
using Vellatix;
using Vellatix.Dirt.Views;

namespace Vellatix.Dirt.Views
{
    public class GUIItemViewIUserDataDetails : GUIItemViewIUserData
    {
        public IUserDataDetails userData { get { return this.GetItem<IUserDataDetails>(); } }

        public BikeData bikeData { get { return userData.bikeData; } }
        /// <summary>
        /// Bike power is recalculated from bikeData on every read.
        /// </summary>
        public int bikePower { get { return BikeUtils.CalculateBikePower(bikeData); } }

        public RiderData riderData { get { return userData.riderData; } }

        public ProfileBackgroundInfo profileBackground { get { return userData.profileBackground; } }

        public SmilePackInfo smilesPackInfo { get { return userData.smilesPack; } }
    }
}
