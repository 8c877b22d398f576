/*
 * Item view for a user entry. It forwards id, name, avatar, rating and country from the bound
 * IUserData, and derives the division and local-player status.
 */
using Vellatix;
using Vellatix.Dirt.Views;

namespace Vellatix.Dirt.Views
{
    public class GUIItemViewIUserData : GUIItemView
    {
        public IUserData userData { get { return this.GetItem<IUserData>(); } }
        public string id { get { return userData.id; } }
        public string userName { get { return userData.name; } }
        public AvatarInfo userAvatar { get { return userData.avatar; } }
        public int rating { get { return userData.rating; } }

        public GameDivisionInfo division { get { return PlayerRankUtils.GetDivision(rating); } }

        public bool isLocalPlayer { get { return userData.IsLocalPlayer(); } }

        /// <summary>
        /// Falls back to the profile's default country when the user has none.
        /// </summary>
        public CountryInfo country { get { return userData.country ?? defaultCountry; } }
        public CountryInfo defaultCountry { get { return Profile.instance.defaultCountry; } }
    }
}
