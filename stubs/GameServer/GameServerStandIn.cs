// Stand-in for the game's outside game server: a plain server on the loopback address speaking the line format
// of the Pomelo client replacement (see Pomelo/LineJson.cs). Routes are "{server}.{handler}.{commandName}"; a
// route is matched by its full name or by its last part (the command name). It answers the gate command with its
// own host and port, the login command with a new profile, the server-time command with the current time, the
// start-ride command with the time the room comes by, then pushes the start-ride message with the room (the
// profile logged in on that connection and one bot, on the ride settings' track, scene and room type), the
// finish-ride command with the finished item marked completed in the profile's changes, a profile edit (avatar,
// background, animation, smile pack) with the edited item in the profile's changes, and every other route with
// result: true; every reply echoes the request's messageGuid. Tests can register their own answer
// for a route (SetAnswer; one for the start-ride message's route gets the room and returns the room to push) and
// push a message to every connected client (Push); requestReceived tells each request with its command name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Pomelo.DotNetClient;
using SimpleJson;

namespace Vellatix.StandIn
{
	public class GameServerStandIn
	{
		// Command names (last part of the route) of the routes with their own answers.
		public string gateCommand = "gate";
		public string loginCommand = "login";
		public string serverTimeCommand = "getServerTime";
		public string startRideCommand = "startRide";
		public string startRideMessage = "onStartRide";
		public string finishRideCommand = "finishRide";

		// Command names of the profile edits and the profile field that each one changes to the request's item.
		public Dictionary<string, string> profileEditCommands = new Dictionary<string, string>
		{
			["changeUserAvatar"] = "userAvatar", ["changeUserBackground"] = "userBackground",
			["changeUserAnimation"] = "userAnimation", ["changeUserSmilePack"] = "userSmiles"
		};

		// The room of a started ride (RoomData's track string, scene and room type items).
		public string rideTrack = "Start|Jump|Finish";
		public string rideScene = "RideTrack";
		public string rideRoomType = "RideRoom";

		public event Action<string, JsonObject> requestReceived;

		readonly object _lock = new object();
		readonly List<StreamWriter> _clients = new List<StreamWriter>();
		readonly Dictionary<string, Func<JsonObject, JsonObject>> _answers = new Dictionary<string, Func<JsonObject, JsonObject>>();
		TcpListener _listener;

		public string host { get; private set; }

		public int port { get; private set; }

		public void Start(int port = 0)
		{
			_listener = new TcpListener(IPAddress.Loopback, port);
			_listener.Start();
			var endPoint = (IPEndPoint)_listener.LocalEndpoint;
			host = endPoint.Address.ToString();
			this.port = endPoint.Port;
			var listener = _listener;
			new Thread(() => Accept(listener)) { IsBackground = true, Name = "GameServerStandIn accept" }.Start();
		}

		public void Stop()
		{
			_listener?.Stop();
			_listener = null;
			lock (_lock)
			{
				foreach (var client in _clients)
					client.BaseStream.Close();
				_clients.Clear();
			}
		}

		public void SetAnswer(string route, Func<JsonObject, JsonObject> answer)
		{
			lock (_lock)
				_answers[route] = answer;
		}

		public void Push(string route, JsonObject body)
		{
			var line = LineJson.Encode(LineJson.Message(null, route, body));
			lock (_lock)
				foreach (var client in _clients)
					Write(client, line);
		}

		void Accept(TcpListener listener)
		{
			try
			{
				while (true)
				{
					var tcp = listener.AcceptTcpClient();
					new Thread(() => Serve(tcp)) { IsBackground = true, Name = "GameServerStandIn client" }.Start();
				}
			}
			catch (Exception) { }
		}

		void Serve(TcpClient tcp)
		{
			var stream = tcp.GetStream();
			var writer = new StreamWriter(stream, new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
			lock (_lock)
				_clients.Add(writer);
			try
			{
				var reader = new StreamReader(stream, Encoding.UTF8);
				IDictionary<string, object> login = null;
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					var message = LineJson.DecodeObject(line);
					if (message == null)
						continue;
					JsonObject reply, push = null;
					if (message.ContainsKey("handshake"))
					{
						reply = new JsonObject();
						reply["handshake"] = new JsonObject();
					}
					else if (message.TryGetValue("id", out var id))
					{
						var route = message.TryGetValue("route", out var r) ? r as string : null;
						reply = LineJson.Message(id, null, Answer(route ?? string.Empty, message["body"] as JsonObject ?? new JsonObject(), ref login, out push));
					}
					else
						continue;
					var text = LineJson.Encode(reply);
					lock (_lock)
					{
						Write(writer, text);
						if (push != null)
							Write(writer, LineJson.Encode(LineJson.Message(null, startRideMessage, push)));
					}
				}
			}
			catch (Exception) { }
			lock (_lock)
				_clients.Remove(writer);
			tcp.Close();
		}

		// The login's answer is kept as the connection's profile; a default start-ride answer gives the room to push.
		JsonObject Answer(string route, JsonObject request, ref IDictionary<string, object> login, out JsonObject push)
		{
			var commandName = route.Substring(route.LastIndexOf('.') + 1);
			requestReceived?.Invoke(commandName, request);
			Func<JsonObject, JsonObject> answer, roomAnswer;
			lock (_lock)
			{
				if (!_answers.TryGetValue(route, out answer))
					_answers.TryGetValue(commandName, out answer);
				_answers.TryGetValue(startRideMessage, out roomAnswer);
			}
			var reply = answer != null ? answer(request) ?? new JsonObject() : DefaultAnswer(commandName, request);
			push = null;
			if (commandName == loginCommand)
				login = reply;
			else if (commandName == startRideCommand && answer == null)
			{
				reply["result"] = login != null;
				reply["roomDataAt"] = DateTime.UtcNow.AddSeconds(10).ToString("O");
				push = login != null ? RideRoom(login) : null;
				if (push != null && roomAnswer != null)
					push = roomAnswer(push);
			}
			if (request.TryGetValue("messageGuid", out var guid))
				reply["messageGuid"] = guid;
			return reply;
		}

		JsonObject DefaultAnswer(string commandName, JsonObject request)
		{
			var reply = new JsonObject();
			reply["result"] = true;
			if (commandName == gateCommand)
			{
				reply["host"] = host;
				reply["port"] = (long)port;
			}
			else if (commandName == loginCommand)
			{
				var profileData = new JsonObject();
				profileData["userName"] = request.TryGetValue("userName", out var name) ? name : request.TryGetValue("defaultUserName", out var defaultName) ? defaultName : string.Empty;
				reply["id"] = Guid.NewGuid().ToString("N");
				reply["serverDateTime"] = DateTime.UtcNow.ToString("O");
				reply["profileData"] = profileData;
				// The new profile's bike (one part of each part type, a spare engine) and rider suit.
				reply["bikeParts"] = LineJson.Decode("[{\"id\":\"c1\",\"partInfo\":\"ChassisBasic\",\"styleInfo\":\"ChassisBasicRed\",\"stats\":[{\"statInfo\":\"Speed\",\"value\":10}]}," +
					"{\"id\":\"e1\",\"partInfo\":\"EngineBasic\",\"styleInfo\":\"EngineBasicRed\",\"stats\":[{\"statInfo\":\"Speed\",\"value\":5}],\"perks\":[{\"perkInfo\":\"Nitro\",\"value\":20}]}," +
					"{\"id\":\"e2\",\"partInfo\":\"EngineBasic\",\"styleInfo\":\"EngineBasicRed\",\"stats\":[{\"statInfo\":\"Speed\",\"value\":30}]}]");
				profileData["currentBikeData"] = LineJson.DecodeObject("{\"Chassis\":\"c1\",\"Engine\":\"e1\"}");
				profileData["currentRiderData"] = LineJson.DecodeObject("{\"suit\":\"SuitBasic\"}");
			}
			else if (commandName == finishRideCommand && request.TryGetValue("item", out var item))
			{
				reply["changes"] = new JsonObject { [item + "@isCompleted"] = true };
			}
			else if (profileEditCommands.TryGetValue(commandName, out var field) && request.TryGetValue("item", out var edited))
			{
				reply["changes"] = new JsonObject { [field] = edited };
			}
			else if (commandName == serverTimeCommand)
			{
				reply["serverDateTime"] = DateTime.UtcNow.ToString("O");
			}
			return reply;
		}

		// The room of the profile logged in on the connection: that player (its current bike's parts from the login's
		// parts, its rider) and one bot on the same bike and rider.
		JsonObject RideRoom(IDictionary<string, object> login)
		{
			var profile = login.TryGetValue("profileData", out var p) ? p as IDictionary<string, object> : null;
			var currentBike = profile != null && profile.TryGetValue("currentBikeData", out var b) ? b as IDictionary<string, object> : null;
			var parts = new List<object>();
			if (login.TryGetValue("bikeParts", out var allParts) && allParts is IEnumerable<object> list && currentBike != null)
				foreach (var part in list)
					if (part is IDictionary<string, object> partData && partData.TryGetValue("id", out var partId) && currentBike.Values.Contains(partId))
						parts.Add(part);
			var bikeData = new JsonObject();
			bikeData["parts"] = parts;
			var riderData = profile != null && profile.TryGetValue("currentRiderData", out var r) ? r : null;
			var user = new JsonObject { ["id"] = login["id"], ["name"] = profile != null && profile.TryGetValue("userName", out var n) ? n : null, ["bikeData"] = bikeData, ["riderData"] = riderData };
			var bot = new JsonObject { ["id"] = "bot1", ["name"] = "Bot", ["bikeData"] = bikeData, ["riderData"] = riderData, ["difficult"] = 0.5 };
			return new JsonObject
			{
				["roomId"] = Guid.NewGuid().ToString("N"), ["track"] = rideTrack, ["scene"] = rideScene, ["roomType"] = rideRoomType,
				["masterId"] = login["id"], ["users"] = new List<object> { user }, ["bots"] = new List<object> { bot }, ["waitUsersTime"] = 1L
			};
		}

		static void Write(StreamWriter client, string line)
		{
			try { client.WriteLine(line); } catch (Exception) { }
		}
	}
}
