/*
 * Counter whose value is fixed in its database entry. Refresh ignores the server data, so this
 * counter never raises counterChanged.
 */
namespace Vellatix.Dirt
{
    using Vellatix.Json;

    using UnityEngine;

    public class GameCounterConstant : GameCounter
    {
        public override int count
        {
            get
            {
                // Throws InvalidCastException if the counter's info is not a
                // GameCounterConstantInfo.
                return ((GameCounterConstantInfo)this.info).count;
            }
        }

        protected override void Refresh(bool reset, ServerProfileData data)
        {
        }
    }
}
