// Stand-in for the SocketIO4Net-style socket.io client (SocketIOClient.Client): talks to the GameServer stand-in's chat
// over a plain WebSocket (System.Net.WebSockets.ClientWebSocket) instead of the socket.io protocol.
//
// Framing (both directions): one WebSocket text message per event, holding one JSON object
//     {"name": "<event name>", "args": [ <arg>, ... ]}
// Emit(name, payload) sends {"name": name, "args": [payload]}, payload written by JsonFx.Json.JsonWriter (a dictionary
// becomes a JSON object, a string a JSON string). A received message runs the handler registered with On(name); each
// arg reaches it as a string: a JSON string arg as its text, any other arg as its JSON text, so
// `data.Json.args[0].ToString()` is JSON text that FXJson.Read can parse.
//
// Address: the url given to the constructor (http://, https://, ws://, wss:// or a bare host:port). The WebSocket
// endpoint is the url's path, or "/chat" when it has none. When the environment variable GAME_SERVER is set
// ("127.0.0.1:PORT"), its host and port replace the url's and plain ws:// is used.
//
// Threading: the connection runs on background tasks; Opened, ConnectionRetryAttempt, SocketConnectionClosed, Error
// and the On handlers are queued and run on the main thread from a hidden pump GameObject's Update (made on Connect).
// A failed or lost connection is retried every 2 seconds, up to RetryConnectionAttempts times in a row.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.WebSockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using SocketIOClient.Messages;

namespace SocketIOClient
{
	public class Client : IDisposable
	{
		static readonly TimeSpan RetryDelay = TimeSpan.FromSeconds(2);

		readonly Uri endpoint;
		readonly Dictionary<string, Action<IMessage>> handlers = new Dictionary<string, Action<IMessage>>();
		readonly ConcurrentQueue<Action> mainThreadQueue = new ConcurrentQueue<Action>();
		Channel<string> outgoing = Channel.CreateUnbounded<string>();
		CancellationTokenSource cancel;
		ClientWebSocket socket;
		volatile bool isOpen;
		bool closed;

		public event EventHandler Opened;
		public event EventHandler ConnectionRetryAttempt;
		public event EventHandler SocketConnectionClosed;
		public event EventHandler<ErrorEventArgs> Error;

		/// <summary>How many failed connection attempts in a row are retried before the client gives up.</summary>
		public int RetryConnectionAttempts { get; set; } = 3;

		public Client(string url)
		{
			endpoint = MakeEndpoint(url);
		}

		static Uri MakeEndpoint(string url)
		{
			string text = (url ?? string.Empty).Trim();
			if (text.IndexOf("://", StringComparison.Ordinal) < 0)
				text = "ws://" + text;
			UriBuilder builder = new UriBuilder(new Uri(text));
			if (builder.Scheme == "http") builder.Scheme = "ws";
			else if (builder.Scheme == "https") builder.Scheme = "wss";
			if (builder.Path == null || builder.Path == "/" || builder.Path.Length == 0)
				builder.Path = "/chat";

			string server = Environment.GetEnvironmentVariable("GAME_SERVER");
			if (!string.IsNullOrEmpty(server))
			{
				Uri mapped = new Uri("ws://" + server.Trim());
				builder.Scheme = "ws";
				builder.Host = mapped.Host;
				builder.Port = mapped.Port;
			}
			return builder.Uri;
		}

		public void Connect()
		{
			if (cancel != null || closed)
				return;
			SocketIOClientPump.Register(this);
			cancel = new CancellationTokenSource();
			CancellationToken token = cancel.Token;
			Task.Run(() => RunAsync(token));
		}

		/// <summary>Registers the handler for one event name (a later On for the same name replaces it).</summary>
		public void On(string eventName, Action<IMessage> action)
		{
			lock (handlers)
				handlers[eventName] = action;
		}

		/// <summary>Queues one event for sending; it goes out once the connection is open.</summary>
		public void Emit(string eventName, object payload)
		{
			if (closed)
				return;
			string frame = "{\"name\":" + JsonFx.Json.JsonWriter.Serialize(eventName)
				+ ",\"args\":[" + JsonFx.Json.JsonWriter.Serialize(payload) + "]}";
			outgoing.Writer.TryWrite(frame);
		}

		public void Close()
		{
			if (closed)
				return;
			closed = true;
			bool wasOpen = isOpen;
			isOpen = false;
			outgoing.Writer.TryComplete();
			if (cancel != null)
				cancel.Cancel();

			ClientWebSocket current = socket;
			if (current != null)
			{
				try
				{
					if (current.State == WebSocketState.Open)
						current.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "closed", CancellationToken.None).Wait(500);
				}
				catch (Exception) { }
				try { current.Abort(); } catch (Exception) { }
			}
			SocketIOClientPump.Unregister(this);

			if (wasOpen && SocketConnectionClosed != null)
				SocketConnectionClosed(this, EventArgs.Empty);
		}

		public void Dispose()
		{
			Close();
			if (socket != null)
			{
				socket.Dispose();
				socket = null;
			}
		}

		/// <summary>Runs the queued callbacks; called by the pump on the main thread.</summary>
		internal void DeliverQueued()
		{
			Action action;
			while (!closed && mainThreadQueue.TryDequeue(out action))
				action();
		}

		void Post(Action action)
		{
			mainThreadQueue.Enqueue(action);
		}

		async Task RunAsync(CancellationToken token)
		{
			int failures = 0;
			while (!token.IsCancellationRequested)
			{
				ClientWebSocket ws = new ClientWebSocket();
				socket = ws;
				bool opened = false;
				try
				{
					await ws.ConnectAsync(endpoint, token).ConfigureAwait(false);
					opened = true;
					failures = 0;
					isOpen = true;
					Post(() => { if (Opened != null) Opened(this, EventArgs.Empty); });

					using (CancellationTokenSource linked = CancellationTokenSource.CreateLinkedTokenSource(token))
					{
						Task sending = SendLoopAsync(ws, linked.Token);
						await ReceiveLoopAsync(ws, token).ConfigureAwait(false);
						linked.Cancel();
						try { await sending.ConfigureAwait(false); } catch (Exception) { }
					}
				}
				catch (Exception e) when (!token.IsCancellationRequested)
				{
					Post(() => { if (Error != null) Error(this, new ErrorEventArgs(e.Message, e)); });
				}
				catch (Exception)
				{
					// Close() cancelled the connection.
				}
				isOpen = false;
				ws.Dispose();
				if (token.IsCancellationRequested)
					return;

				if (opened)
					Post(() => { if (SocketConnectionClosed != null) SocketConnectionClosed(this, EventArgs.Empty); });
				else
					failures++;

				if (failures > RetryConnectionAttempts)
				{
					Post(() => { if (Error != null) Error(this, new ErrorEventArgs("connection failed after " + RetryConnectionAttempts + " retries", null)); });
					return;
				}
				Post(() => { if (ConnectionRetryAttempt != null) ConnectionRetryAttempt(this, EventArgs.Empty); });
				try { await Task.Delay(RetryDelay, token).ConfigureAwait(false); }
				catch (OperationCanceledException) { return; }
			}
		}

		async Task SendLoopAsync(ClientWebSocket ws, CancellationToken token)
		{
			ChannelReader<string> reader = outgoing.Reader;
			while (await reader.WaitToReadAsync(token).ConfigureAwait(false))
			{
				string frame;
				while (ws.State == WebSocketState.Open && reader.TryRead(out frame))
				{
					byte[] bytes = Encoding.UTF8.GetBytes(frame);
					await ws.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Text, true, token).ConfigureAwait(false);
				}
				if (ws.State != WebSocketState.Open)
					return;
			}
		}

		async Task ReceiveLoopAsync(ClientWebSocket ws, CancellationToken token)
		{
			byte[] buffer = new byte[8192];
			System.IO.MemoryStream message = new System.IO.MemoryStream();
			while (ws.State == WebSocketState.Open)
			{
				WebSocketReceiveResult result = await ws.ReceiveAsync(new ArraySegment<byte>(buffer), token).ConfigureAwait(false);
				if (result.MessageType == WebSocketMessageType.Close)
				{
					try { await ws.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "closed", token).ConfigureAwait(false); }
					catch (Exception) { }
					return;
				}
				message.Write(buffer, 0, result.Count);
				if (!result.EndOfMessage)
					continue;

				string text = Encoding.UTF8.GetString(message.GetBuffer(), 0, (int)message.Length);
				message.SetLength(0);
				if (result.MessageType == WebSocketMessageType.Text)
					Dispatch(text);
			}
		}

		void Dispatch(string text)
		{
			string name;
			object[] args;
			try
			{
				using (JsonDocument document = JsonDocument.Parse(text))
				{
					JsonElement root = document.RootElement;
					name = root.GetProperty("name").GetString();
					JsonElement argsElement;
					if (root.TryGetProperty("args", out argsElement) && argsElement.ValueKind == JsonValueKind.Array)
					{
						args = new object[argsElement.GetArrayLength()];
						int i = 0;
						foreach (JsonElement arg in argsElement.EnumerateArray())
							args[i++] = arg.ValueKind == JsonValueKind.String ? arg.GetString() : arg.GetRawText();
					}
					else
					{
						args = new object[0];
					}
				}
			}
			catch (Exception e)
			{
				Post(() => { if (Error != null) Error(this, new ErrorEventArgs("bad chat message: " + e.Message, e)); });
				return;
			}

			IMessage received = new EventMessage(new JsonEncodedEventMessage(name, args));
			Post(() =>
			{
				Action<IMessage> handler;
				lock (handlers)
					handlers.TryGetValue(name, out handler);
				if (handler != null)
					handler(received);
			});
		}
	}

	/// <summary>The argument of the Error event.</summary>
	public class ErrorEventArgs : EventArgs
	{
		public string Message { get; private set; }
		public Exception Exception { get; private set; }

		public ErrorEventArgs(string message, Exception exception)
		{
			Message = message;
			Exception = exception;
		}

		public override string ToString() { return Message; }
	}
}
