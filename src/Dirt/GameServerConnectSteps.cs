/*
 * Static progress counter for the connect sequence, capped at MaxSteps. GameServer's reconnect
 * clears it, AddStep advances it, and each change raises changed.
 */
using System;
using UnityEngine;
using Vellatix;

namespace Vellatix.Dirt {
public class GameServerConnectSteps
{
    public const int MaxSteps = 12;

    public static event Action changed;

    private static int _currentSteps;

    public static int currentSteps { get { return _currentSteps; } }

    public static void Clear()
    {
        _currentSteps = 0;
        changed.SafeInvoke();
    }

    public static void AddStep()
    {
        // At the cap the step is refused and logged, and no event fires.
        if (_currentSteps >= MaxSteps)
        {
            Debug.LogError("Out of max step");
            return;
        }
        _currentSteps++;
        changed.SafeInvoke();
    }
}

}
