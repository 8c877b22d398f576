/*
 * Static helpers for bike data and bike models: part valuation and comparison, repairing BikeData
 * against database defaults, totals of stats, perks and power across parts, and placing a built
 * bike so that its wheel contact points or its engine sit at the parent's origin.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

namespace Vellatix.Dirt
{
    public static class BikeUtils
	{
		#region MINE

		public static int GetBikePartValue (BikePartData partData)
		{
			var statsValue = partData.stats.Sum (i => i.statData.value);
			// Positive perks weigh 1.5 and negative ones 0.75. For example, stats 10 and 5 with
			// perks 4 and -4 give 15 + 6 - 3 = 18.
			var perksValue = partData.perks.Select (i => i.perkData.value).Sum (i => (i > 0) ? (i * 1.5f) : (i * 0.75f));

			return Mathf.RoundToInt (statsValue + perksValue);
		}

		public static int CompareBikeParts (BikePartData a, BikePartData b)
		{
			// Ascending by value; the inverse version below sorts from highest to lowest.
			return a.value.CompareTo(b.value);
		}

		public static int InverseCompareBikeParts (BikePartData a, BikePartData b)
		{
			return -CompareBikeParts (a, b);
		}

		public static void FixBikeData (this BikeData bikeData)
		{
			//1) Make sure no null data!
			bikeData.parts.RemoveAll (i => i.partType == null);

			foreach (var part in bikeData.parts) {
				FixBikePartData (part);
			}

			//2) Check all types and nulls
			foreach (var type in DB.GetItems<BikePartType>()) {
				// Every type in the database ends up with a part, so the stats update below
				// includes the defaults.
				if (bikeData.GetPart (type) == null) {
					//No part for that type, so we created a default one
					bikeData.SetPart (CreateDefaultBikePart (type));
				}
			}

			//3) Update data
			bikeData.UpdateStatsAndPerks ();
		}

		public static BikePartData CreateDefaultBikePart (BikePartType partType)
		{
			var newPart = new BikePartData () {
				divisionInfo = DB.GetItems<GameDivisionInfo>().FirstOrDefault(),
				rarityInfo = DB.GetItems<ItemRarityInfo>().FirstOrDefault(),
				partType = partType
			};

			FixBikePartData (newPart);

			newPart.level = 1;
			// Empty arrays rather than null, so the stat and perk sums give 0 for default parts.
			newPart.stats = ArrayUtils.EmptyArray<BikePartStatData> ();
			newPart.perks = ArrayUtils.EmptyArray<BikePartPerkData> ();

			return newPart;
		}

		public static void FixBikePartData (BikePartData partData)
		{
			// Only a part missing its part or style info is refilled. Its colors are cleared so
			// that it falls back to the default style.
			if (partData.styleInfo != null && partData.partInfo != null) {
				return;
			}

			// With no default for the type, info is null and the next line throws.
			var info = GetDefaultBikePartInfo (partData.partType);

			partData.partInfo = info.partInfo;
			partData.styleInfo = info.styleInfo;
			partData.styleColors = null;
		}

		public static DefaultBikePartInfo GetDefaultBikePartInfo (BikePartType partType)
		{
			return DB.GetItems<DefaultBikePartInfo> ().FirstOrDefault (i => i.partType == partType);
		}

		public static float GetStatValue (StatInfo statInfo, BikeData bikeData)
		{
			//is Child?
			var parent = statInfo.parent;

			// The values of the parent stat and of this stat are added together across all parts.
			var totalStatValue = bikeData.parts.Sum (p => p.stats.Where (i => i.statData.statInfo == parent || i.statData.statInfo == statInfo).Sum (i => i.statData.value));

			var totalStatLerp = Mathf.InverseLerp (parent.minValue, parent.maxValue, totalStatValue);

			var lerpCurve = statInfo.progressCurve.Evaluate (totalStatLerp);

			// Example: parent range 0–100 and a total of 50 give 0.5 (InverseLerp clamps to 0–1);
			// a linear curve keeps 0.5, and a child range of 10–20 then returns 15.
			return Mathf.Lerp (statInfo.minValue, statInfo.maxValue, lerpCurve);
		}

		public static StatData[] CalculateBikeStats (BikeData bikeData)
		{
			var statDataDic = new Dictionary<StatInfo, float> ();

			foreach (var part in bikeData.parts) {
				foreach (var i in part.stats) {
					statDataDic.AddOrSet (i.statData.statInfo, statDataDic.GetValue (i.statData.statInfo, 0) + i.statData.value);
				}
			}

			// There is one entry per distinct StatInfo, in dictionary enumeration order.
			return statDataDic.SelectArray (p => {
				var newData = new StatData () {
					statInfo = p.Key,
					value = p.Value
				};

				return newData;
			});

		}

		public static float GetPerkValue (PerkInfo perkInfo, BikeData bikeData)
		{
			var totalPercValue = bikeData.parts.Sum (p => p.perks.Where (i => i.perkData.perkInfo == perkInfo).Sum (i => i.perkData.value));

			// Turns a percentage into a fraction, so a total of 25 gives 0.25.
			return totalPercValue / 100f;
		}

		public static PerkData[] CalculateBikePerks (BikeData bikeData)
		{
			var perkDic = new Dictionary<PerkInfo, float> ();

			foreach (var part in bikeData.parts) {
				foreach (var i in part.perks) {
					perkDic.AddOrSet (i.perkData.perkInfo, perkDic.GetValue (i.perkData.perkInfo, 0) + i.perkData.value);
				}
			}

			return perkDic.SelectArray (p => {
				var newData = new PerkData () {
					perkInfo = p.Key,
					value = p.Value
				};
				return newData;
			});
		}

		public static bool IsBetterPart (this BikePartData partData, BikePartData other)
		{
			var baseTotal = partData.stats.Sum (a => a.statData.value);
			var otherTotal = other.stats.Sum (a => a.statData.value);

			// Ties return false.
			return baseTotal > otherTotal;
		}

		/// <summary>
		/// Calculate a overall bike power as a float part = overall/parts
		/// </summary>
		/// <returns>Power</returns>
		/// <param name="bikeData">Bike data</param>
		public static int CalculateBikePower (this BikeData bikeData)
		{
			// This guard avoids dividing by a zero part count.
			if (bikeData.parts.Count == 0) {
				return 0;
			}

			//Per part; calculate total sum
			return Mathf.FloorToInt(bikeData.parts.Sum (p => p.stats.Sum(a => a.statData.value*a.statData.statInfo.bikePower))/bikeData.parts.Count);
		}

		public static float GetStatValue (IList<IStatData> stats, DBItem statInfo)
		{
			float total = 0f;

			for (int i = 0; i < stats.Count; i++) {
				// Matches by reference; CompareBikePartPerks reuses this on perk arrays.
				if (stats [i].statInfo == statInfo) {
					total += stats [i].statValue;
				}
			}

			return total;
		}

		public static int CompareBikePartStats (BikePartData a, BikePartData b, StatInfo statInfo)
		{
			var baseTotal = BikeUtils.GetStatValue (a.stats, statInfo);
			var otherTotal = BikeUtils.GetStatValue (b.stats, statInfo);

			return baseTotal.CompareTo (otherTotal);
		}

		public static int CompareBikePartPerks(BikePartData a, BikePartData b, PerkInfo statInfo)
		{
			var baseTotal = BikeUtils.GetStatValue (a.perks, statInfo);
			var otherTotal = BikeUtils.GetStatValue (b.perks, statInfo);

			return baseTotal.CompareTo (otherTotal);
		}

		//Resets a bike local position
		public static bool ResetBikeLocalPositionByWheels (Transform root)
		{
			bool success = true;

			//Set root to identity
			//Cache rotation
			var rotationBefore = root.rotation;
			// World rotation is zeroed so that the wheel offsets are measured unrotated. On
			// failure it is restored and the position is left unchanged.
			root.rotation = Quaternion.identity;

			Vector3 frontWheelPoint, rearWheelPoint;

			var wheels = root.GetComponentsInChildren<BikeWheelModel> ();

			success &= GetWheelPoint (root, wheels.FirstOrDefault (m => m.name == "@FrontWheelModel"), out frontWheelPoint);
			success &= GetWheelPoint (root, wheels.FirstOrDefault (m => m.name == "@RearWheelModel"), out rearWheelPoint);

			if (success) {
				// Example: contacts at (0,-0.3,-0.7) and (0,-0.3,0.7) have their midpoint at
				// (0,-0.3,0), so localPosition becomes (0,0.3,0).
				root.localPosition = GetBottomPoint (rearWheelPoint, frontWheelPoint);
				root.localRotation = GetBottomRotation (rearWheelPoint, frontWheelPoint);
			} else {
				root.rotation = rotationBefore;
			}

			return success;
		}

		public static bool ResetBikeLocalPositionByEngine (Transform root)
		{
			bool success = false;

			var parts = root.GetComponentsInChildren<BikePartModel> ();

			var engineModel = parts.FirstOrDefault (m => m.name == "@Engine");

			root.localPosition = Vector3.zero;

			if (engineModel != null) {
				//Get the pivot
				var offset = root.position - engineModel.transform.position;

				// The root was just placed at the parent's origin, so moving it by root minus
				// engine brings the engine onto that origin.
				root.position += offset;
				success = true;
			}

			return success;
		}

		//Gets the points where tires hit the ground
		public static bool GetWheelPoint (Transform root, BikeWheelModel wheel, out Vector3 position)
		{
			//Set position first
			position = Vector3.zero;

			if (wheel == null) {
				Debug.LogWarning ("No wheel");
				return false;
			}

			var point = root.position;
			var hubPosition = wheel.transform.position;

			// The point a wheel's radius below the hub in world Y, taken relative to the root's
			// position.
			hubPosition.y -= wheel.radius;

			position = hubPosition - point;

			return true;
		}

		public static Vector3 GetBottomPoint (Vector3 rearWheelPoint, Vector3 frontWheelPoint)
		{
			//Descubra a posição em Y de quando os pneus estão alinhados ao chão
			return -Vector3.Lerp (rearWheelPoint, frontWheelPoint, 0.5f);
		}

		public static Quaternion GetBottomRotation (Vector3 rearWheelPoint, Vector3 frontWheelPoint)
		{
			var dir = (frontWheelPoint - rearWheelPoint).normalized;
			// Negated angle from forward to the rear-to-front direction around the right axis,
			// used as the pitch that levels both contacts.
			var angle = -MathUtils.Angle (Vector3.forward, dir, Vector3.right);

			return Quaternion.Euler (angle, 0, 0);
		}

		#endregion
    }
}
