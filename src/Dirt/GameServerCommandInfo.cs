/*
 * Database entry configuring a server command: its name, context, required input and output keys,
 * behaviour flags and a timeout. CreateCommand applies the timeout when it exceeds the default.
 */
using UnityEngine;

namespace Vellatix.Dirt {
public class GameServerCommandInfo : DBItem
{
    public string commandName;

    public GameServerCommandContextInfo contextInfo;

    public string[] input;

    public string[] output;

    public bool lockQueue;

    public bool requireLogin;

    public bool sync;

    public bool customReload;

    public bool background;

    public bool loadingScreen;

    public bool checkResult;

    public float customTimeout;
}

}
