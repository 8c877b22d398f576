/*
 * Chat message exposing its creation time and a hidden flag.
 */
using System;

namespace Vellatix.Dirt
{
    public interface IChatMessage
    {
        DateTime createdAt { get; }

        bool invisible { get; }
    }
}
