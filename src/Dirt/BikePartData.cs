/*
 * One bike part the server keeps for the player (a server item). Read from JSON as
 * {"id": "p1", "partType": "<BikePartType name>", "partInfo": "<BikePartInfo name>",
 *  "styleInfo": "<BikePartStyleInfo name>", "styleColors": [<ColorUtils int>...],
 *  "divisionInfo": "<GameDivisionInfo name>", "rarityInfo": "<ItemRarityInfo name>", "level": 1,
 *  "stats": [<StatData>], "perks": [<PerkData>],
 *  "upgradeData": {<BikePartUpgradeData>}, "disassembleData": {<BikePartDisassembleData>}}
 * A missing partType is taken from the part info; a missing upgradeData or disassembleData stays
 * null. Every reload raises the static updated event, as MarkAsChanged does.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Vellatix.Json;

namespace Vellatix.Dirt {
	public class BikePartData : ServerItem {
		public static event Action<BikePartData> updated;

		public BikePartType partType;
		public BikePartInfo partInfo;
		public BikePartStyleInfo styleInfo;
		public Color[] styleColors;
		public GameDivisionInfo divisionInfo;
		public ItemRarityInfo rarityInfo;
		public int level;
		public BikePartStatData[] stats;
		public BikePartPerkData[] perks;
		public BikePartUpgradeData upgradeData;
		public BikePartDisassembleData disassembleData;

		public int value {
			get { return BikeUtils.GetBikePartValue(this); }
		}

		public override void Reload(IDictionary<string, object> jsonObject) {
			partInfo = jsonObject.GetDBItem<BikePartInfo>("partInfo", null);
			partType = jsonObject.GetDBItem<BikePartType>("partType", partInfo != null ? partInfo.partType : null);
			styleInfo = jsonObject.GetDBItem<BikePartStyleInfo>("styleInfo", null);
			styleColors = jsonObject.GetEnumerable<Color>(JsonValuesUtils.ConvertToColor, "styleColors").ToArray();
			divisionInfo = jsonObject.GetDBItem<GameDivisionInfo>("divisionInfo", null);
			rarityInfo = jsonObject.GetDBItem<ItemRarityInfo>("rarityInfo", null);
			level = jsonObject.GetInt32("level", 1);
			stats = jsonObject.GetDecodings<StatData>("stats").Select(s => new BikePartStatData { part = this, statData = s }).ToArray();
			perks = jsonObject.GetDecodings<PerkData>("perks").Select(p => new BikePartPerkData { part = this, perkData = p }).ToArray();
			upgradeData = jsonObject.GetDecoding<BikePartUpgradeData>("upgradeData", null);
			disassembleData = jsonObject.GetDecoding<BikePartDisassembleData>("disassembleData", null);

			MarkAsChanged();
		}

		public void MarkAsChanged() {
			if (updated != null) {
				updated(this);
			}
		}
	}
}
