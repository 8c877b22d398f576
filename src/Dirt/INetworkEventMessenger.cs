/*
 * Sends events as JSON strings and raises an event for each received string.
 */
using System;

namespace Vellatix.Dirt
{
    public interface INetworkEventMessenger
    {
        event Action<string> eventReceived;

        void SendEvent(string json);
    }
}
