/*
 * Server middleware that, after a command returns, forwards each entry of the result's
 * analyticEvents list to the analytics manager. It returns true in every case, so processing
 * continues.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Vellatix.Dirt.Analytics;
using Vellatix.Json;
using Vellatix.Server;

namespace Vellatix.Dirt {

public class MiddlewareAnalyticsEvent : ServerMiddleware
{
    protected override bool PostProcessImmediate(ServerCommand command)
    {
        // A command without a result passes through untouched.
        if (command.result == null)
        {
            return true;
        }
        foreach (var data in command.result.GetChildren<IDictionary<string, object>>("analyticEvents"))
        {
            ServerAnalyticsManager.ParseAndSendEvent(data);
        }
        return true;
    }
}

}
