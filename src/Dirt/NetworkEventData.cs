/*
 * Holds one received custom event: its name, payload, sender id and its send and receive times.
 */
using System.Collections.Generic;

namespace Vellatix.Dirt
{
    public class NetworkEventData
    {
        public string name;

        public IDictionary<string, object> data;

        public int senderId;

        public double sendedAt;

        public double receivedAt;
    }
}
