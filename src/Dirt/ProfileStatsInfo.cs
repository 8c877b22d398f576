/*
 * Declares a database item type with no fields of its own.
 */
using UnityEngine;
namespace Vellatix.Dirt {
    public class ProfileStatsInfo : DBItem {
    }
}
