/*
 * Bike bundle shop entry that adds rewards, division, rarity, a title key and bike parts on top of
 * the base fields. It assembles a BikeData from the parts and builds a reward description that
 * combines the parts with the regular rewards.
 */
using System.Collections.Generic;
using Vellatix.Json;

namespace Vellatix.Dirt
{
    public class ShopItemBikeBundle : ShopItem
    {
        public CustomRewardData[] rewards;
        public GameDivisionInfo   division;
        public ItemRarityInfo     rarity;
        public BikePartData[]     bikeParts;
        public BikeData           bikeData;
        public RewardDescription  rewardDescription;
        public string             titleTextKey;

        public override void Reload(IDictionary<string, object> jsonObject)
        {
            base.Reload(jsonObject);
            this.rewards = JsonCodingUtils.GetDecodings<CustomRewardData>(jsonObject, "rewards").ToArray();
            this.division = JsonValuesUtils.GetDBItem<GameDivisionInfo>(jsonObject, "division", null);
            this.rarity = JsonValuesUtils.GetDBItem<ItemRarityInfo>(jsonObject, "rarity", null);
            this.titleTextKey = JsonValuesUtils.GetString(jsonObject, "titleTextKey", string.Empty);
            this.bikeParts = JsonCodingUtils.GetDecodings<BikePartData>(jsonObject, "bikeParts").ToArray();

            bikeData = new BikeData();
            // Parts are applied to a fresh BikeData through SetPart, in the order they appear in
            // the JSON.
            this.bikeParts.ForEach(bikeData.SetPart);

            var regularReward = RewardDescriptionUtils.CreateDescription(this.rewards);
            // Each part becomes a reward of count 1, using the first BikePartRewardInfo whose
            // rarityInfo matches the part's. If nothing matches, the reward item is null.
            var bikePartsReward = RewardDescriptionUtils.CreateDescription(this.bikeParts.Select(i => new CustomRewardData { item = DB.GetItems<BikePartRewardInfo>().FirstOrDefault(j => j.rarityInfo == i.rarityInfo), count = 1 }));

            // The part rewards come before the regular rewards in the joined description.
            this.rewardDescription = RewardDescriptionUtils.JoinDescriptions(new[] { bikePartsReward, regularReward });
        }
    }
}
