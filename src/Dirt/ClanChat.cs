/*
 * Keeps a clan's chat for the UI: a list of chat messages and the set of member ids shown as
 * online. History is fetched by a coroutine over a server command, either when the current clan
 * changes or when LoadChatHistory is called. Live server messages are appended as they arrive, and
 * both paths decode entries through CreateMessage by their messageType code. Online members are
 * replaced wholesale when Clans raises reloadClandData and adjusted one at a time through
 * SetUserOnline. Listeners learn of changes through the static messagesChanged and onlineChanged
 * events, which only fire while the component is enabled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Vellatix.Json;
using Vellatix.Server;
using UnityEngine;
using Object = System.Object;

using Vellatix.Dirt.ChatMessages;

namespace Vellatix.Dirt {
	public class ClanChat: MonoBehaviour {
		/// <summary>
		/// Values of the "messageType" field that CreateMessage maps to message classes; any other
		/// value yields null and the entry is dropped.
		/// </summary>
		public const Int32 UserMessageCode = 1;
		public const Int32 UserJoinedClanCode = 2;
		public const Int32 UserLeftClanCode = 3;
		public const Int32 UserJoinedChatCode = 4;
		public const Int32 UserLeftChatCode = 5;

		public static event Action onlineChanged;

		public static event Action messagesChanged;

		/// <summary>
		/// Upper bound on the text length SendChatMessage will send; longer text is ignored without
		/// notice.
		/// </summary>
		public Int32 maxMessageLength = 256;

		public GameServerCommandInfo loadChatHistoryCommand;

		public GameServerCommandInfo loadUserDataCommand;

		public GameServerCommandInfo sendChatMessageCommand;

		public GameServerMessageInfo serverChatMessage;

		private Boolean _historyLoaded;

		/// <summary>
		/// False while a history load runs; it is also set true when there is no current clan, so
		/// callers waiting on it can stop.
		/// </summary>
		public Boolean historyLoaded { get { return _historyLoaded; } }

		#region members list

		private HashSet<String> _onlineMembers = new HashSet<String>();

		public Boolean IsMemberOnline(String id) { return _onlineMembers.Contains(id); }

		public Int32 onlineMemberCount { get { return _onlineMembers.Count; } }

		#endregion
		#region messages list

		private List<IChatMessage> _messages = new List<IChatMessage>();

		public List<IChatMessage> messages { get { return _messages; } }

		public void LoadChatHistory() {
			this.StartCoroutine(C_LoadChatHistory);
		}

		private IEnumerator C_LoadChatHistory() {
			// The flag becomes true at the end even when the command fails, so it means the load
			// finished, not that it succeeded; on failure the old list is left untouched.
			_historyLoaded = false;
			var command = GameServer.instance.CreateCommand(loadChatHistoryCommand);
			yield return command.start();
			if (ServerCommandUtils.GetResultFlag(command)) {
				// Replaces the whole list: entries of unknown type are skipped by SelectNotNull
				// and invisible ones are filtered out, and no sort is applied here.
				ArrayUtils.SetItems(_messages,
					JsonValuesUtils.GetChildren<IDictionary<String, Object>>(command.result, "chatHistory")
					.SelectNotNull(CreateMessage)
					.Where(m => !m.invisible)
				);
				CommonUtils.SafeInvoke(messagesChanged);
			}
			_historyLoaded = true;
		}

		private static IChatMessage CreateMessage(IDictionary<String, Object> data) {
			// A missing messageType reads as 0, which matches no case and so returns null.
			switch (JsonValuesUtils.GetInt32(data, "messageType", 0)) {
				case UserMessageCode: return JsonCodingUtils.CreateDecoding<ChatUserMessage>(data);
				case UserJoinedClanCode: return JsonCodingUtils.CreateDecoding<UserJoinedClan>(data);
				case UserLeftClanCode: return JsonCodingUtils.CreateDecoding<UserLeftClan>(data);
				case UserJoinedChatCode: return JsonCodingUtils.CreateDecoding<UserJoinedChat>(data);
				case UserLeftChatCode: return JsonCodingUtils.CreateDecoding<UserLeftChat>(data);
				default: return null;
			}
		}

		#endregion
		#region event handlers

		private void OnEnable() {
			GameServer.messageEvents.AddReceiver(serverChatMessage, OnServerChatMessage);
			Clans.currentClanChanged += OnCurrentClanChanged;
			Clans.reloadClandData += OnReloadClanData;
		}

		private void OnDisable() {
			GameServer.messageEvents.RemoveReceiver(serverChatMessage, OnServerChatMessage);
			Clans.currentClanChanged -= OnCurrentClanChanged;
			Clans.reloadClandData -= OnReloadClanData;
		}

		#endregion
		#region server events

		private void OnServerChatMessage(GameServerMessage serverMessage) {
			var message = CreateMessage(serverMessage.data);
			if (message != null && !message.invisible) {
				_messages.Add(message);
				// Each live message is added and the list re-sorted by createdAt, so a late
				// arrival lands in time order.
				_messages.Sort(m => m.createdAt);
				CommonUtils.SafeInvoke(messagesChanged);
			}
			// This sits outside the visibility check, so an invisible message's action still runs;
			// a null message simply fails the cast.
			var action = message as IClanChatAction;
			if (action != null) { action.Action(); }
			// A clanChanged flag asks Clans for a reload; repeated requests are merged there.
			var clanChanged = JsonValuesUtils.GetBool(serverMessage.data, "clanChanged", false);
			if (clanChanged) {
				AppModules.GetInstance<Clans>().ReloadCurrentClandData();
			}
		}

		#endregion
		#region current clan handlers

		private void OnCurrentClanChanged() {
			var clans = AppModules.GetInstance<Clans>();
			// Old messages are dropped and any running history load is stopped before a new one
			// starts, so a slow reply for the previous clan cannot fill the list.
			_messages.Clear();
			StopAllCoroutines();
			if (clans.hasCurrentClan) {
				this.StartCoroutine(C_LoadChatHistory);
			} else {
				_historyLoaded = true;
			}
		}

		private void OnReloadClanData(IDictionary<String, Object> clanData) {
			_onlineMembers.Clear();
			// A null clanData means no clan, which leaves the set empty.
			if (clanData != null) {
				JsonValuesUtils.GetEnumerable<String>(clanData, "onlineMembers")
					.ForEach(id => _onlineMembers.Add(id));
			}
			CommonUtils.SafeInvoke(onlineChanged);
		}

		public void SetUserOnline(String id, Boolean online) {
			if (online) _onlineMembers.Add(id); else _onlineMembers.Remove(id);
			CommonUtils.SafeInvoke(onlineChanged);
		}

		#endregion
		#region message sending

		public void SendChatMessage(String text) {
			// Null, empty or over-length text returns without contacting the server; no reply is
			// awaited.
			if (String.IsNullOrEmpty(text) || text.Length > maxMessageLength) { return; }
			var command = GameServer.instance.CreateCommand(sendChatMessageCommand);
			command.data.Set("text", text);
			command.start();
		}

		#endregion
	}
}
