/*
 * Sends byte-coded data and raises an event with each received code and payload.
 */
using System;

namespace Vellatix.Dirt
{
    public interface INetworkDataMessenger
    {
        event Action<byte, object> dataReceived;

        int GetSendRate();

        void SendData(byte code, object data);
    }
}
