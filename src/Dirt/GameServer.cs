/*
 * Abstract base for the game's server connection. The global instance maps message entries by
 * name, builds configured commands from GameServerCommandInfo entries, and runs a reconnect
 * sequence that connects and then logs in through ServerProfile. Incoming messages reach listeners
 * through the static messageEvents map, keyed by their message entry. Subclasses supply the
 * connection state, the connect coroutine and disconnect behaviour.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Vellatix;
using Vellatix.Json;
using Vellatix.Dirt;
using Vellatix.Dirt.Analytics;
using Vellatix.Server;

namespace Vellatix.Dirt {

public abstract class GameServer : ServerBase
{
    public static readonly EventsMap<GameServerMessageInfo, GameServerMessage> messageEvents = new EventsMap<GameServerMessageInfo, GameServerMessage>();

    private static GameServer _instance;

    public ServerHostInfo serverInfo;

    public float timeout = 10f;

    public bool autoRefreshTimers = true;

    private Dictionary<string, GameServerMessageInfo> _messagesByKeys;

    public bool connecting { get; private set; }

    public virtual string host { get { return serverInfo.host; } }

    public abstract bool connected { get; }

    public bool disconnected { get { return !connected && !connecting; } }

    public static GameServer instance { get { return _instance; } }

    protected override void Init()
    {
        // When CheckGlobalInstance returns false, this object does not become the shared instance
        // and the message table is not built.
        if (!this.CheckGlobalInstance(ref _instance))
        {
            return;
        }
        _messagesByKeys = DB.GetItems<GameServerMessageInfo>().ToDictionary(m => m.messageName);
    }

    /// <summary>
    /// Returns the running coroutine, so callers can yield until the reconnect finishes.
    /// </summary>
    public Coroutine Reconnect()
    {
        return StartCoroutine(C_Recconnect());
    }

    public ServerCommand CreateCommand(GameServerCommandInfo info)
    {
        var command = CreateCommand(info.commandName);
        command.SetCheckResultFlag(info.checkResult);
        command.SetLoadingScreenFlag(info.loadingScreen);
        command.SetSyncFlag(info.sync);
        command.SetBackgroundFlag(info.background);
        command.SetInputKeys(info.input);
        command.SetOutputKeys(info.output);
        // The time limit is the larger of the server default and the entry's customTimeout, so a
        // zero customTimeout keeps the default. For example, 10 and 25 give 25.
        command.maxTime = Mathf.Max(timeout, info.customTimeout);
        if (info.contextInfo != null)
        {
            // The context entry goes into the command options under "context" only when one is
            // set.
            command.options.Set("context", info.contextInfo);
        }
        command.SetServerCommandInfo(info);
        return command;
    }

    protected override void InitCommand(ServerCommand command)
    {
        base.InitCommand(command);
        command.maxTime = timeout;
    }

    /// <summary>
    /// Connect progress is reset and connecting is raised before the state notification, so
    /// listeners see the in-progress state. OnInit runs and connecting is cleared whether or not
    /// the connection succeeded.
    /// </summary>
    protected IEnumerator C_Recconnect()
    {
        GameServerConnectSteps.Clear();
        connecting = true;
        OnStateChanged();

        Debug.Log("Connect to server");
        yield return StartCoroutine(C_Connect());

        if (connected)
        {
            Debug.Log("Login to server");
            var profileServer = AppModules.GetInstance<ServerProfile>();
            profileServer.Login(true);
            // Polls once per frame until the profile's relogin finishes.
            while (profileServer.isRelogin)
            {
                yield return 0;
            }
        }
        connecting = false;
        OnInit();
        OnStateChanged();
    }

    protected virtual IEnumerator C_Connect()
    {
        yield break;
    }

    protected void GotMessage(GameServerMessage message)
    {
        if (debugSettings.log)
        {
            this.Log("New server message: " + message.action + "\n" + message.data);
        }
        // An unknown action is only logged, and the event is still invoked with a null message
        // entry.
        var messageInfo = _messagesByKeys.GetValue(message.action);
        if (messageInfo == null)
        {
            this.LogWarning("Unknown server message: " + message.action);
        }
        messageEvents.Invoke(messageInfo, message);
    }

    public virtual void Disconnect()
    {
    }

    /// <summary>
    /// Matches by command name only, so any earlier run of a command with the same name counts.
    /// </summary>
    public bool IsCommandExecuted(GameServerCommandInfo commandInfo)
    {
        return executedCommands.Any(c => c.commandName == commandInfo.commandName);
    }
}

}
