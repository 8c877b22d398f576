using System.Collections.Generic;
using UnityEngine;
using Vellatix.Server;

namespace Vellatix.Dirt.Server {
public class MiddlewareCheckActiveCommand : ServerMiddleware
{
    public const int ErrorCode = 1;

    private int _activeCommands;

    private readonly HashSet<ServerCommand> _countedCommands = new HashSet<ServerCommand>();

    protected override bool PreProcessImmediate(ServerCommand command)
    {
        if (!command.GetSyncFlag() || command.GetBackgroundFlag())
        {
            return true;
        }
        if (command.hasError)
        {
            return true;
        }
        _activeCommands = Mathf.Max(_activeCommands, 0) + 1;
        _countedCommands.Add(command);
        if (_activeCommands > 1)
        {
            command.SetErrorCode(ErrorCode);
            return false;
        }
        return true;
    }

    protected override bool PostProcessImmediate(ServerCommand command)
    {
        if (!command.GetSyncFlag() || command.GetBackgroundFlag())
        {
            return true;
        }
        if (!_countedCommands.Remove(command))
        {
            return true;
        }
        _activeCommands = Mathf.Max(_activeCommands, 1) - 1;
        return true;
    }
}

}
