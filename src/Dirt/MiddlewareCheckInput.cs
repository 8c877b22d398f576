/*
 * Before a command is sent, checks that its data has every key in the options' input list, which
 * CreateCommand fills from the command entry. The first missing key is logged, sets error code 2
 * and stops processing with false.
 */
using UnityEngine;
using Vellatix.Server;
using Vellatix.Json;

namespace Vellatix.Dirt {
public class MiddlewareCheckInput : ServerMiddleware
{
    public const int ErrorCode = 2;

    public override bool skipOnError { get { return true; } }

    public override bool skipOnTimeout { get { return true; } }

    protected override bool PreProcessImmediate(ServerCommand command)
    {
        var options = command.options;
        foreach (var key in options.GetEnumerable<string>("input"))
        {
            if (!command.data.ContainsKey(key))
            {
                Debug.LogWarning("No input arg: " + key);
                command.SetErrorCode(ErrorCode);
                return false;
            }
        }
        return true;
    }
}

}
