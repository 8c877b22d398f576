/*
 * After a command returns, checks that its result has every key in the options' output list, which
 * CreateCommand fills from the command entry. The first missing key is logged, sets error code 3
 * and returns false.
 */
using UnityEngine;
using Vellatix.Server;
using Vellatix.Json;

namespace Vellatix.Dirt {
public class MiddlewareCheckOutput : ServerMiddleware
{
    public const int ErrorCode = 3;

    public override bool skipOnError { get { return true; } }

    public override bool skipOnTimeout { get { return true; } }

    protected override bool PostProcessImmediate(ServerCommand command)
    {
        var options = command.options;
        foreach (var key in options.GetEnumerable<string>("output"))
        {
            if (!command.result.ContainsKey(key))
            {
                Debug.LogWarning("No output arg: " + key);
                command.SetErrorCode(ErrorCode);
                return false;
            }
        }
        return true;
    }
}

}
