/*
 * Database entry for a constant counter, holding the value that GameCounterConstant reports.
 */
namespace Vellatix.Dirt
{
    using UnityEngine;

    public class GameCounterConstantInfo : GameCounterInfo
    {
        [DBItemMetaField]
        public int count;
    }
}
