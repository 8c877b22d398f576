/*
 * Full user profile decoded from JSON. It extends UserData with bike, rider, cosmetics and clan
 * data, exposed through IUserDataDetails and IUserDataClan.
 */
using System.Collections.Generic;
using UnityEngine;
using Vellatix;
using Vellatix.Json;

namespace Vellatix.Dirt
{
    public class UserDataDetails : UserData, IUserDataDetails, IUserDataClan
    {
        private BikeData _bikeData;
        private RiderData _riderData;
        private ProfileBackgroundInfo _profileBackground;
        private ProfileAnimationInfo _profileAnimation;
        private SmilePackInfo _smilePack;
        private ClanData _clanData;

        public BikeData bikeData { get { return _bikeData; } }
        public RiderData riderData { get { return _riderData; } }
        public ProfileBackgroundInfo profileBackground { get { return _profileBackground; } }
        public ProfileAnimationInfo profileAnimation { get { return _profileAnimation; } }
        public SmilePackInfo smilesPack { get { return _smilePack; } }
        public IClanData clanData { get { return _clanData; } }
        
        public override void Decode(IDictionary<string, object> jsonObject)
        {
            // Base decoding runs first because the background, animation and smiles lookups below
            // take the decoded id.
            base.Decode(jsonObject);
            _bikeData = jsonObject.GetDecoding<BikeData>("bikeData");
            _riderData = jsonObject.GetDecoding<RiderData>("riderData");

            _profileBackground = ProfileBackgroundInfoUtils.GetBackgroundOrDefault(jsonObject, id);
            _profileAnimation = ProfileAnimationInfoUtils.GetAnimationOrDefault(jsonObject, id);
            _smilePack = SmilesPackInfoUtils.GetSmilesPackOrDefault(jsonObject, id);
            // InClan tests clanData for null, so its presence decides whether this user counts as
            // being in a clan.
            _clanData = jsonObject.GetDecoding<ClanData>("clanData");

            // FixBikeData runs last, once _bikeData has been decoded.
            BikeUtils.FixBikeData(_bikeData);
        }
    }
}
