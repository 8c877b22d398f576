/*
 * Measures round-trip time. Before sending it stores the realtime clock in the command options as
 * sendTime, and afterwards stores the elapsed seconds as queryTime: sent at 12.0 and done at 12.4
 * gives 0.4.
 */
using UnityEngine;
using Vellatix.Server;
using Vellatix.Json;

namespace Vellatix.Dirt {
public class MiddlewareCheckDelay : ServerMiddleware
{
    protected override bool PreProcessImmediate(ServerCommand command)
    {
        command.options.Set("sendTime", Time.realtimeSinceStartup);
        return true;
    }

    protected override bool PostProcessImmediate(ServerCommand command)
    {
        var options = command.options;
        var sendTime = options.GetSingle("sendTime");
        options.Set("queryTime", Time.realtimeSinceStartup - sendTime);
        return true;
    }
}

}
