/*
 * Implements the game server over a Pomelo client and connects in two stages. It first connects to
 * the gate host from serverInfo, where a gate command returns a connector host and port. It then
 * connects to that connector and registers the message handlers there. Client callbacks only set
 * _nextState or enqueue into queues guarded by Monitor; Update drains these on the main thread
 * each frame to apply state changes, dispatch messages and finish commands. Commands are routed as
 * server.handler.command from their context option, and each response is matched to its executed
 * command by messageGuid.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using Vellatix.Json;
using Vellatix.Server;
using Pomelo.DotNetClient;
using SimpleJson;
using UnityEngine;
using JsonObject = SimpleJson.JsonObject;

namespace Vellatix.Dirt
{
	public class SocketGameServerPomelo : GameServer
	{
		/// <summary>
		/// Shared by C_Connect and C_ConnectToServer. The caller fills in host and port, and result
		/// turns true only once the client's connect callback fires.
		/// </summary>
		private class ServerConnectData
		{
			public string host;

			public int port;

			public bool result;
		}

		/// <summary>
		/// A response waiting for the main thread. command is null for server responses and is
		/// resolved by guid in FinishCommand.
		/// </summary>
		private class FinishedCommand
		{
			public ServerCommand command;

			public JsonObject result;
		}

		private class ServerMessageEntry
		{
			public GameServerMessageInfo info;

			public SocketGameServerPomelo server;

			/// <summary>
			/// Only enqueues under the _nextMessages lock; CheckMessages turns the entry into a
			/// GotMessage call on a later Update.
			/// </summary>
			public void Callback(JsonObject jo)
			{
				GameServerMessage newMessage = new GameServerMessage
				{
					action = this.info.messageName,
					data = jo
				};
				object nextMessages = this.server._nextMessages;
				Monitor.Enter(nextMessages);
				try
				{
					this.server._nextMessages.Enqueue(newMessage);
				}
				finally
				{
					Monitor.Exit(nextMessages);
				}
			}
		}

		public GameServerCommandInfo gateCommandInfo;

		/// <summary>
		/// CreateClient replaces this on every connection stage, and SilentDisconnect sets it to
		/// null.
		/// </summary>
		private PomeloClient _client;

		private string _host;

		/// <summary>
		/// True only after the connector stage has finished. Until then StartCommand refuses every
		/// command that lacks the ignoreConnecter option.
		/// </summary>
		private bool _hasConnecter;

		private NetWorkState _state;

		/// <summary>
		/// Written by the client's state event; CheckState copies it into _state, which is the
		/// value connected reads.
		/// </summary>
		private NetWorkState _nextState;

		[SerializeField]
		private bool _muteStateUpdate;

		[SerializeField]
		private bool _muteMessagesUpdate;

		[SerializeField]
		private bool _muteCommandsUpdate;

		private readonly List<ServerMessageEntry> _messageEntries = new List<ServerMessageEntry>();

		/// <summary>
		/// Each queue is filled under its own lock, and its matching list is a main-thread buffer,
		/// so handlers run after the lock is released.
		/// </summary>
		private readonly Queue<GameServerMessage> _nextMessages = new Queue<GameServerMessage>();

		private readonly List<GameServerMessage> _messages = new List<GameServerMessage>();

		private readonly Queue<FinishedCommand> _nextFinishedCommands = new Queue<FinishedCommand>();

		private readonly List<FinishedCommand> _finishedCommands = new List<FinishedCommand>();

		public override bool connected
		{
			get
			{
				return _state == NetWorkState.CONNECTED;
			}
		}

		public override string host
		{
			get
			{
				return _host;
			}
		}

		protected override void Init()
		{
			base.Init();
			// Creates one entry per GameServerMessageInfo; C_Connect subscribes them to the
			// connector client.
			_messageEntries.SetItems(DB.GetItems<GameServerMessageInfo>().Select((GameServerMessageInfo i) => new ServerMessageEntry
			{
				info = i,
				server = this
			}));
		}

		private void Update()
		{
			if (!_muteStateUpdate)
			{
				CheckState();
			}
			if (!_muteMessagesUpdate)
			{
				CheckMessages();
			}
			if (!_muteCommandsUpdate)
			{
				CheckCommands();
			}
		}

		private void CheckState()
		{
			// Reads _nextState once, so the comparison and the assignment use the same value.
			NetWorkState nextState = _nextState;
			if (nextState != _state)
			{
				bool connected = this.connected;
				_state = nextState;
				// Only a move out of CONNECTED counts as a disconnect. Pending commands are
				// failed, the profile is logged out and the connect steps are cleared before
				// listeners hear of the change.
				if (connected && !this.connected)
				{
					Debug.LogWarning("Disconnect handler");
					ClearCommands();
					GameServerConnectSteps.Clear();
				}
				Debug.Log("State changed: " + _state);
				OnStateChanged();
			}
		}

		private void ClearCommands()
		{
			_hasConnecter = false;
			executedCommands.ForEach(ClearCommand);
			ServerProfile instance = AppModules.GetInstance<ServerProfile>();
			instance.Logout();
		}

		private void ClearCommand(ServerCommand command)
		{
			// Commands that are already done or timed out are left alone. Others get a failed
			// result with errorCode 161 through the normal FinishCommand path.
			if (command.done || command.timeout)
			{
				return;
			}
			JsonObject jsonObject = new JsonObject();
			jsonObject.Set("result", false);
			jsonObject.Set("error", "Disconnected from server");
			jsonObject.Set("errorCode", 161);
			FinishCommand(command, jsonObject);
		}

		private void CheckMessages()
		{
			object nextMessages = _nextMessages;
			Monitor.Enter(nextMessages);
			try
			{
				// Drains the queue under the lock, then calls GotMessage outside it, so handlers
				// never hold up the enqueue.
				while (_nextMessages.Count > 0)
				{
					_messages.Add(_nextMessages.Dequeue());
				}
			}
			finally
			{
				Monitor.Exit(nextMessages);
			}
			if (_messages.Count > 0)
			{
				_messages.ForEach(GotMessage);
				_messages.Clear();
			}
		}

		private void CheckCommands()
		{
			object nextFinishedCommands = _nextFinishedCommands;
			Monitor.Enter(nextFinishedCommands);
			try
			{
				while (_nextFinishedCommands.Count > 0)
				{
					_finishedCommands.Add(_nextFinishedCommands.Dequeue());
				}
			}
			finally
			{
				Monitor.Exit(nextFinishedCommands);
			}
			if (_finishedCommands.Count > 0)
			{
				_finishedCommands.ForEach(FinishCommand);
				_finishedCommands.Clear();
			}
		}

		private void OnNetWorkStateChangedEvent(NetWorkState state)
		{
			if (debugSettings.log)
			{
				Debug.Log("Current client state chnaged: " + state + "\n" + Environment.StackTrace);
			}
			// Only records the state; CheckState reacts to it on the next Update.
			_nextState = state;
		}

		protected override IEnumerator C_Connect()
		{
			_hasConnecter = false;
			// Drops any earlier client first, so that client's state events can't reach this
			// attempt.
			SilentDisconnect();
			ServerConnectData gateData = new ServerConnectData
			{
				host = serverInfo.host,
				port = serverInfo.port
			};
			yield return StartCoroutine(C_ConnectToServer(gateData));
			// A successful connection adds six steps; a failure stops after fewer.
			GameServerConnectSteps.AddStep();
			if (!gateData.result)
			{
				this.LogWarning("Can't connect to gate");
				SilentDisconnect();
				yield break;
			}
			GameServerConnectSteps.AddStep();
			ServerCommand gateCommand = CreateCommand(gateCommandInfo);
			// Lets the gate command pass StartCommand's connector check, because _hasConnecter is
			// still false at this point.
			gateCommand.options.Set("ignoreConnecter", true);
			gateCommand.data.Set("platform", Application.platform.ToString());
			yield return gateCommand.start();
			GameServerConnectSteps.AddStep();
			IDictionary<string, object> gateResult = gateCommand.result;
			// A false result flag leaves connectorData null. A true one takes host and port, which
			// default to an empty string and 0.
			ServerConnectData connectorData = ((!gateCommand.GetResultFlag()) ? null : new ServerConnectData
			{
				host = gateResult.GetString("host", string.Empty),
				port = gateResult.GetInt32("port", 0)
			});
			// The gate connection is dropped in every case before the connector is tried.
			SilentDisconnect();
			if (connectorData == null)
			{
				this.LogWarning("No connector data");
				yield break;
			}
			GameServerConnectSteps.AddStep();
			_host = connectorData.host;
			yield return StartCoroutine(C_ConnectToServer(connectorData));
			GameServerConnectSteps.AddStep();
			if (!connectorData.result)
			{
				this.LogWarning("Can't connect to connector");
				SilentDisconnect();
				yield break;
			}
			foreach (ServerMessageEntry messageEntry in _messageEntries)
			{
				_client.on(messageEntry.info.messageName, messageEntry.Callback);
			}
			_hasConnecter = true;
			GameServerConnectSteps.AddStep();
		}

		private IEnumerator C_ConnectToServer(ServerConnectData data)
		{
			bool serverConnecting = true;
			_nextState = (_state = NetWorkState.CONNECTING);
			CreateClient();
			data.result = false;
			Debug.Log("Start init " + data.host + ":" + data.port);
			// initClient's callback starts connect, and only connect's callback marks success.
			_client.initClient(data.host, data.port, delegate
			{
				_client.connect(delegate(JsonObject jo)
				{
					serverConnecting = false;
					data.result = true;
				});
			});
			bool wait = true;
			while (wait)
			{
				yield return 0;
				// Stops once connect's callback clears serverConnecting, or once _state, which
				// CheckState updates from client events, is neither CONNECTING nor CONNECTED.
				wait = (_state == NetWorkState.CONNECTING || _state == NetWorkState.CONNECTED) && serverConnecting;
			}
			yield return 0;
		}

		protected override void InitCommand(ServerCommand command)
		{
			base.InitCommand(command);
			command.data = new JsonObject();
			command.options = new Hash();
			// FinishCommand matches a response's messageGuid against command.guid.
			command.data.Set("messageGuid", command.guid);
		}

		public override void StartCommand(ServerCommand command)
		{
			// A command started while disconnected, or before the connector stage without
			// ignoreConnecter, fails at once with the disconnected result.
			if (!connected)
			{
				ClearCommand(command);
				return;
			}
			if (!command.options.GetBool("ignoreConnecter", false) && !_hasConnecter)
			{
				Debug.LogWarning("No connecter");
				ClearCommand(command);
				return;
			}
			StringBuilder stringBuilder = new StringBuilder();
			// Example: server "area", handler "playerHandler" and command "move" give the route
			// area.playerHandler.move.
			GameServerCommandContextInfo dBItem = command.options.GetDBItem<GameServerCommandContextInfo>("context", null);
			stringBuilder.Append(dBItem.server);
			stringBuilder.Append('.');
			stringBuilder.Append(dBItem.handler);
			stringBuilder.Append('.');
			stringBuilder.Append(command.commandName);
			string route = stringBuilder.ToString();
			_client.request(route, (JsonObject)command.data, OnRequestResult);
		}

		private void OnRequestResult(JsonObject result)
		{
			object nextFinishedCommands = _nextFinishedCommands;
			Monitor.Enter(nextFinishedCommands);
			try
			{
				// Only the result is queued; CheckCommands later resolves the command by guid.
				_nextFinishedCommands.Enqueue(new FinishedCommand
				{
					result = result
				});
			}
			finally
			{
				Monitor.Exit(nextFinishedCommands);
			}
		}

		private void FinishCommand(FinishedCommand finishedCommand)
		{
			string guid = finishedCommand.result.GetString("messageGuid", string.Empty);
			// Queued responses carry no command, so it is looked up among executedCommands by the
			// echoed guid. A response with no match is only logged.
			finishedCommand.command = finishedCommand.command ?? executedCommands.FirstOrDefault((ServerCommand c) => c.guid == guid);
			if (finishedCommand.command == null)
			{
				this.LogWarningFormat("Result for unknown command: {0}", finishedCommand.result);
			}
			else
			{
				FinishCommand(finishedCommand.command, finishedCommand.result);
			}
		}

		/// <summary>
		/// Closes the client and notifies listeners; unlike Disconnect, it doesn't fail executed
		/// commands.
		/// </summary>
		private void OnDisable()
		{
			SilentDisconnect();
			OnStateChanged();
		}

		private void CreateClient()
		{
			SilentDisconnect();
			_nextState = (_state = NetWorkState.CLOSED);
			_client = new PomeloClient();
			_client.NetWorkStateChangedEvent += OnNetWorkStateChangedEvent;
		}

		public override void Disconnect()
		{
			// Notifies listeners at once instead of waiting for CheckState, then fails pending
			// commands, logs the profile out and clears the connect steps.
			SilentDisconnect();
			OnStateChanged();
			ClearCommands();
			GameServerConnectSteps.Clear();
		}

		private void SilentDisconnect()
		{
			// Does nothing when no client exists. It unsubscribes before disconnecting, so the
			// closing client's events don't reach OnNetWorkStateChangedEvent, and it sets both
			// states to CLOSED without raising OnStateChanged.
			if (_client != null)
			{
				_client.NetWorkStateChangedEvent -= OnNetWorkStateChangedEvent;
				_client.disconnect();
				_client = null;
				_state = (_nextState = NetWorkState.CLOSED);
			}
		}
	}
}
