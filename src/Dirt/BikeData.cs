/*
 * A bike: at most one part per part type, with its stats and perks summed from the parts
 * (BikeUtils.CalculateBikeStats/CalculateBikePerks). Another player's bike comes from the server
 * whole, as "bikeData" (UserDataDetails, RidePlayerData):
 *   {"parts": [{"id": "p1", "partType": "Engine", "partInfo": "EngineBasic", "styleInfo": "EngineBasicRed",
 *     "styleColors": [], "divisionInfo": "Division1", "rarityInfo": "Common", "level": 1,
 *     "stats": [{"statInfo": "Speed", "value": 10}], "perks": [{"perkInfo": "Nitro", "value": 5}]}]}
 * (each part as BikePartData reads it; style colors are ColorUtils.ColorToInt32 numbers).
 * The player's own bike is not sent this way: ProfileBike reads the parts from the login's
 * "bikeParts" list, and the profile's "currentBikeData" maps each part type name to a part id,
 * e.g. {"Engine": "p1"}.
 */
using System.Collections.Generic;
using Vellatix.Json;

namespace Vellatix.Dirt {
	public class BikeData : IJsonDecoding {
		List<BikePartData> _parts = new List<BikePartData>();
		List<StatData> _stats = new List<StatData>();
		List<PerkData> _perks = new List<PerkData>();

		public List<BikePartData> parts { get { return _parts; } }
		public List<StatData> stats { get { return _stats; } }
		public List<PerkData> perks { get { return _perks; } }

		public BikePartData GetPart(BikePartType partType) {
			return _parts.FirstOrDefault(p => p.partType == partType);
		}

		/// <summary>
		/// Puts the part in the place of the part of the same type, or adds it when the bike has none,
		/// and sums the stats and perks again. A null part changes nothing.
		/// </summary>
		public void SetPart(BikePartData partData) {
			if (partData == null) {
				return;
			}

			int index = _parts.FindIndex(p => p.partType == partData.partType);
			if (index >= 0) {
				_parts[index] = partData;
			} else {
				_parts.Add(partData);
			}

			UpdateStatsAndPerks();
		}

		public void UpdateStatsAndPerks() {
			_stats.Clear();
			_stats.AddRange(BikeUtils.CalculateBikeStats(this));
			_perks.Clear();
			_perks.AddRange(BikeUtils.CalculateBikePerks(this));
		}

		public void Decode(IDictionary<string, object> jsonObject) {
			_parts.Clear();
			foreach (BikePartData partData in jsonObject.GetDecodings<BikePartData>("parts")) {
				SetPart(partData);
			}
			UpdateStatsAndPerks();
		}
	}
}
