/*
 * Holds the state of one ride start, shared across ServerMatchmaking's coroutines.
 */
using System;

namespace Vellatix.Dirt
{
    public class MatchmakingRequest
    {
        public IPlayableInfo target;
        public RoomLoadingData loadingData;
        public RoomData roomData;
        public bool failed = false;
        public Action<bool> callback;
    }
}
