/*
 * A stat as it sits on one bike part: the part it belongs to and the stat itself. Seen as IStatData
 * it gives the stat's info and value.
 */
namespace Vellatix.Dirt {
	public class BikePartStatData : IStatData {
		public BikePartData part;
		public StatData statData;

		DBItem IStatData.statInfo { get { return statData.statInfo; } }
		float IStatData.statValue { get { return statData.value; } }
	}
}
