// Part of the server stand-in (stubs/GameServer): the chat, a WebSocket endpoint at /chat (the chat address of the
// AdController table has no path). Framing as the SocketIOClient stand-in speaks it: one text message per event,
// {"name":"<event>","args":[<payload>]}.
// - On connect the client gets "joinchennel" {strNick, Text} (ChatManager shows strNick and Text run together).
// - A client's "sending" {strNick, strMessage} goes out as "broadcasting" {strNick, strMessage} to every other
//   connected client: the sender's Panel_ChatInfo already shows its own line. The text is passed as sent; the
//   ban-word mask (BanWorddb) is applied by the receiving client (ChatManager's "broadcasting" handler).
// - Other server parts announce with Chat.Broadcast: the battle's item drop as getitembroadcast {strNickname, iIndex,
//   iGrade} (Battle.Drop); gmbroadcast {strNick, strMessage} and ncvbroadcast {iHour, iMin, iTime, strAct} have no
//   caller here (operator tools).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.WebSockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace GameServer
{
	static class Chat
	{
		const string JoinText = "Joined the chat channel.";
		static readonly ConcurrentDictionary<int, Connection> Clients = new ConcurrentDictionary<int, Connection>();
		static int s_NextId;

		class Connection
		{
			public int Id;
			public WebSocket Socket;
			public readonly SemaphoreSlim SendLock = new SemaphoreSlim(1, 1);
		}

		public static void Map(WebApplication app)
		{
			app.Map("/chat", Serve);
		}

		/// <summary>Sends one event to every connected client (except one, when given).</summary>
		public static void Broadcast(string eventName, Dictionary<string, object> payload)
		{
			Broadcast(eventName, payload, null);
		}

		static void Broadcast(string eventName, Dictionary<string, object> payload, Connection except)
		{
			string frame = Frame(eventName, payload);
			foreach (Connection client in Clients.Values)
				if (client != except)
					_ = SendAsync(client, frame);
		}

		static async Task Serve(HttpContext context)
		{
			if (!context.WebSockets.IsWebSocketRequest)
			{
				context.Response.StatusCode = StatusCodes.Status400BadRequest;
				return;
			}
			Connection client = new Connection { Id = Interlocked.Increment(ref s_NextId) };
			client.Socket = await context.WebSockets.AcceptWebSocketAsync();
			Clients[client.Id] = client;
			Console.WriteLine("[GameServer] chat: client " + client.Id + " connected");
			try
			{
				await SendAsync(client, Frame("joinchennel", new Dictionary<string, object> { { "strNick", string.Empty }, { "Text", JoinText } }));
				await ReceiveLoop(client, context.RequestAborted);
			}
			catch (Exception e) when (e is WebSocketException || e is OperationCanceledException || e is IOException)
			{
				// the client went away
			}
			finally
			{
				Connection gone;
				Clients.TryRemove(client.Id, out gone);
				Console.WriteLine("[GameServer] chat: client " + client.Id + " left");
			}
		}

		static async Task ReceiveLoop(Connection client, CancellationToken token)
		{
			byte[] buffer = new byte[8192];
			MemoryStream message = new MemoryStream();
			while (client.Socket.State == WebSocketState.Open)
			{
				WebSocketReceiveResult result = await client.Socket.ReceiveAsync(new ArraySegment<byte>(buffer), token);
				if (result.MessageType == WebSocketMessageType.Close)
				{
					await client.SendLock.WaitAsync();
					try { await client.Socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "closed", CancellationToken.None); }
					finally { client.SendLock.Release(); }
					return;
				}
				message.Write(buffer, 0, result.Count);
				if (!result.EndOfMessage)
					continue;
				string text = Encoding.UTF8.GetString(message.GetBuffer(), 0, (int)message.Length);
				message.SetLength(0);
				if (result.MessageType == WebSocketMessageType.Text)
					Handle(client, text);
			}
		}

		/// <summary>One event from a client; only "sending" means something to the server.</summary>
		static void Handle(Connection client, string text)
		{
			try
			{
				using (JsonDocument document = JsonDocument.Parse(text))
				{
					JsonElement root = document.RootElement;
					JsonElement name, args;
					if (!root.TryGetProperty("name", out name) || name.GetString() != "sending")
						return;
					if (!root.TryGetProperty("args", out args) || args.ValueKind != JsonValueKind.Array || args.GetArrayLength() == 0)
						return;
					JsonElement arg = args[0];
					if (arg.ValueKind == JsonValueKind.String)
					{
						using (JsonDocument inner = JsonDocument.Parse(arg.GetString()))
							Relay(client, inner.RootElement);
					}
					else
						Relay(client, arg);
				}
			}
			catch (JsonException e)
			{
				Console.WriteLine("[GameServer] chat: bad message from client " + client.Id + ": " + e.Message);
			}
		}

		static void Relay(Connection client, JsonElement data)
		{
			if (data.ValueKind != JsonValueKind.Object)
				return;
			string nick = Text(data, "strNick");
			string message = Text(data, "strMessage");
			if (message.Trim().Length == 0)
				return;
			Broadcast("broadcasting", new Dictionary<string, object> { { "strNick", nick }, { "strMessage", message } }, client);
		}

		static string Text(JsonElement data, string key)
		{
			JsonElement value;
			if (!data.TryGetProperty(key, out value) || value.ValueKind == JsonValueKind.Null)
				return string.Empty;
			return value.ValueKind == JsonValueKind.String ? value.GetString() : value.GetRawText();
		}

		static string Frame(string eventName, Dictionary<string, object> payload)
		{
			return JsonSerializer.Serialize(new Dictionary<string, object> { { "name", eventName }, { "args", new object[] { payload } } }, Packets.JsonOptions);
		}

		static async Task SendAsync(Connection client, string frame)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(frame);
			await client.SendLock.WaitAsync();
			try
			{
				if (client.Socket.State == WebSocketState.Open)
					await client.Socket.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Text, true, CancellationToken.None);
			}
			catch (Exception e) when (e is WebSocketException || e is ObjectDisposedException || e is IOException)
			{
				// the client went away; its receive loop ends it
			}
			finally
			{
				client.SendLock.Release();
			}
		}
	}
}
