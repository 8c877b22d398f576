/*
 * A perk as it sits on one bike part: the part it belongs to and the perk itself. Seen as IStatData
 * it gives the perk's info and value.
 */
namespace Vellatix.Dirt {
	public class BikePartPerkData : IStatData {
		public BikePartData part;
		public PerkData perkData;

		DBItem IStatData.statInfo { get { return perkData.perkInfo; } }
		float IStatData.statValue { get { return perkData.value; } }
	}
}
