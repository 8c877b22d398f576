// Stand-in for the Pomelo .NET client (Pomelo.DotNetClient.PomeloClient, NetWorkState): a small working client
// over TCP to the given host:port, speaking the line format of LineJson. connect sends a handshake line and calls
// back with the reply; replies to requests and pushed messages are handed to their callbacks on the client's own
// receive thread; NetWorkStateChangedEvent reports CONNECTING, CONNECTED, DISCONNECTED and ERROR.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using SimpleJson;

namespace Pomelo.DotNetClient
{
	public enum NetWorkState
	{
		CLOSED,
		CONNECTING,
		CONNECTED,
		DISCONNECTED,
		ERROR
	}

	public class PomeloClient
	{
		public event Action<NetWorkState> NetWorkStateChangedEvent;

		readonly object _lock = new object();
		readonly Dictionary<long, Action<JsonObject>> _requests = new Dictionary<long, Action<JsonObject>>();
		readonly Dictionary<string, List<Action<JsonObject>>> _handlers = new Dictionary<string, List<Action<JsonObject>>>();
		TcpClient _tcp;
		StreamWriter _writer;
		Action<JsonObject> _handshakeCallback;
		long _nextId;
		bool _closed;

		public NetWorkState netWorkState { get; private set; } = NetWorkState.CLOSED;

		public void initClient(string host, int port, Action callback)
		{
			SetState(NetWorkState.CONNECTING);
			var tcp = new TcpClient();
			_tcp = tcp;
			tcp.BeginConnect(host, port, result =>
			{
				try
				{
					tcp.EndConnect(result);
					lock (_lock)
					{
						if (_closed)
							return;
						_writer = new StreamWriter(tcp.GetStream(), new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
					}
				}
				catch (Exception e)
				{
					Fail(e);
					return;
				}
				new Thread(() => Receive(tcp)) { IsBackground = true, Name = "PomeloClient receive" }.Start();
				SetState(NetWorkState.CONNECTED);
				if (callback != null)
					Call(() => callback());
			}, null);
		}

		/// <summary>
		/// The handshake here is an empty JSON object on one line, with no acknowledgement
		/// afterwards, and this client never sends heartbeats. The Pomelo client sends a binary
		/// handshake package with its system info, acknowledges the reply and then keeps heartbeats
		/// going.
		/// </summary>
		public void connect(Action<JsonObject> callback)
		{
			_handshakeCallback = callback;
			var handshake = new JsonObject();
			handshake["handshake"] = new JsonObject();
			Send(handshake);
		}

		public void request(string route, JsonObject msg, Action<JsonObject> action)
		{
			long id;
			lock (_lock)
			{
				id = ++_nextId;
				_requests[id] = action;
			}
			Send(LineJson.Message(id, route, msg));
		}

		public void on(string eventName, Action<JsonObject> action)
		{
			lock (_lock)
			{
				if (!_handlers.TryGetValue(eventName, out var list))
					_handlers[eventName] = list = new List<Action<JsonObject>>();
				list.Add(action);
			}
		}

		public void disconnect()
		{
			if (Close())
				SetState(NetWorkState.DISCONNECTED);
		}

		void Send(JsonObject message)
		{
			var line = LineJson.Encode(message);
			try
			{
				lock (_lock)
				{
					if (_writer == null)
						throw new IOException("Not connected");
					_writer.WriteLine(line);
				}
			}
			catch (Exception e)
			{
				Fail(e);
			}
		}

		void Receive(TcpClient tcp)
		{
			try
			{
				var reader = new StreamReader(tcp.GetStream(), Encoding.UTF8);
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					Dispatch(LineJson.DecodeObject(line));
				}
			}
			catch (Exception e)
			{
				if (!_closed)
					Fail(e);
				return;
			}
			disconnect();
		}

		void Dispatch(JsonObject message)
		{
			if (message == null)
				return;
			Action<JsonObject> callback = null;
			List<Action<JsonObject>> handlers = null;
			var body = (message.TryGetValue("body", out var b) ? b : message.TryGetValue("handshake", out var h) ? h : null) as JsonObject ?? new JsonObject();
			lock (_lock)
			{
				if (message.ContainsKey("handshake"))
				{
					callback = _handshakeCallback;
					_handshakeCallback = null;
				}
				else if (message.TryGetValue("id", out var id) && id is long key)
				{
					if (_requests.TryGetValue(key, out callback))
						_requests.Remove(key);
				}
				else if (message.TryGetValue("route", out var route) && route is string name && _handlers.TryGetValue(name, out handlers))
				{
					handlers = new List<Action<JsonObject>>(handlers);
				}
			}
			if (callback != null)
				Call(() => callback(body));
			if (handlers != null)
				foreach (var handler in handlers)
					Call(() => handler(body));
		}

		// An exception in a callback is logged (as the engine does on a socket thread) and does not end the client.
		static void Call(Action action)
		{
			try
			{
				action();
			}
			catch (Exception e)
			{
				UnityEngine.Debug.LogException(e);
			}
		}

		void Fail(Exception e)
		{
			UnityEngine.Debug.LogWarning("PomeloClient: " + e.Message);
			if (Close())
				SetState(NetWorkState.ERROR);
		}

		bool Close()
		{
			lock (_lock)
			{
				if (_closed)
					return false;
				_closed = true;
				_writer = null;
			}
			try { _tcp?.Close(); } catch (Exception) { }
			return true;
		}

		void SetState(NetWorkState state)
		{
			netWorkState = state;
			var handler = NetWorkStateChangedEvent;
			if (handler != null)
				Call(() => handler(state));
		}
	}
}
