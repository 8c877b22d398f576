/*
 * Database description of a ride scene that builds tracks from named pieces. A track string is a
 * random start, then random items until the requested length is used up, then a random finish, all
 * joined with '|'. GetTrackLength sums the lengths of the names it finds among the items.
 */
using System.Collections.Generic;
using Vellatix.Json;
using UnityEngine;

namespace Vellatix.Dirt {
[DBTexture("Icon")]
[DBText("Title")]
[DBScriptableObject("Camera", typeof(ObjectRefInfo))]
[DBScriptableObject("FX", typeof(RideFXData))]
public class RideSceneInfo : GameSceneInfo {
    [System.Serializable]
    public class TrackItemInfo {
        [NotEmptyFiled, NotNullField, DBItemMetaField]
        public string name;

        [DBItemMetaField] public float length;

        [DBItemMetaField] public bool development;

        [DBItemMetaField] public GameDivisionInfo minDivision;
        [DBItemMetaField] public GameDivisionInfo maxDivision;
    }

    public int index;

    [DBItemMetaField] public bool enabled = true;

    [NotNullField, DBItemMetaField] public GameDivisionInfo minDivision;

    [NotNullField, DBItemMetaField] public TrackItemInfo[] starts;
    [NotNullField, DBItemMetaField] public TrackItemInfo[] finishes;
    [NotNullField, DBItemMetaField] public TrackItemInfo[] items;

    /// <summary>
    /// The middle section is skipped if no item has a positive length, which keeps the loop finite.
    /// The queue is refilled when it runs empty. Example: for length 100 with items of 40 and 70,
    /// either order yields two items (100→60→-10 or 100→30→-10).
    /// </summary>
    public IEnumerable<string> GetRandomItems(float length) {
        yield return starts.RandomItem().name;

        if (items.Any(i => i.length > 0f)) {
            var queue = items.ToRandomQueue();

            while (length > 0f) {
                if (queue.Count == 0) {
                    queue = items.ToRandomQueue();
                }

                var item = queue.Dequeue();
                length -= item.length;

                yield return item.name;
            }
        }

        yield return finishes.RandomItem().name;
    }

    public string GenerateLevel(float length) {
        return string.Join("|", GetRandomItems(length).ToArray());
    }

    /// <summary>
    /// Names are looked up only in items, so start and finish pieces add nothing unless an item
    /// shares their name. Unknown names also add nothing, and the sum is rounded to an int.
    /// </summary>
    public int GetTrackLength(string track) {
        var length = 0f;

        var strs = track.Split('|');
        for (var i = 0; i < strs.Length; i++) {
            var itemName = strs[i];
            var item     = items.FirstOrDefault(r => r.name == itemName);
            if (item != null) {
                length += item.length;
            }
        }
        
        return Mathf.RoundToInt(length);
    }
}
}
