/*
 * Allows one foreground synchronous command in flight at a time. Such commands are recorded before
 * sending and removed afterwards, and one arriving while another is recorded gets error code 1 and
 * is stopped. Non-synchronous, background and already-erroring commands pass unchecked.
 */
using System.Collections.Generic;
using Vellatix.Server;

namespace Vellatix.Dirt.Server {
public class MiddlewareCheckActiveCommand : ServerMiddleware
{
    public const int ErrorCode = 1;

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
        // Adding first means re-checking an already recorded command does not raise the count.
        _countedCommands.Add(command);
        if (_countedCommands.Count > 1)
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
        _countedCommands.Remove(command);
        return true;
    }
}

}
