using System;
using System.Collections.Generic;
using System.Net.WebSockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using Xunit;

namespace Game.Tests
{
	/// <summary>Chat and the community notice.</summary>
	public class ChatTests
	{
		/// <summary>
		/// The game in battle opens the chat; the other player is a WebSocket client speaking the chat's framing
		/// ({"name":..,"args":[..]}) on the same server, as another player's game does. Each sees the other's line,
		/// the banned word masked on the receiving side; a second send within 2 seconds is dropped; the server's
		/// GM, event notice and item broadcasts show in the panel, the notice and the item also in the event banner.
		/// </summary>
		[Fact]
		public void TwoPlayersSeeEachOthersMessagesWithABannedWordMasked()
		{
			using (Session session = new Session())
			{
				session.PlayToBattle();
				string nick = Singleton<MyAccount>.Instance.Nickname;
				string log = session.Play("tap Menu_UI.OnClick_Chat", "wait 1", "screen");
				Assert.Contains("Joined the chat channel.", log);

				using ClientWebSocket other = Connect("ws://" + Environment.GetEnvironmentVariable("GAME_SERVER") + "/chat");
				Assert.Equal("joinchennel", Receive(other).GetProperty("name").GetString());
				Send(other, "{\"name\":\"sending\",\"args\":[{\"strNick\":\"Other\",\"strMessage\":\"you badword\"}]}");
				log += PlayUntilChatShows(session, "Other : you *******");

				log += session.Play("input Input hello Other", "tap Panel_ChatInfo.OnOk", "input Input too soon", "tap Panel_ChatInfo.OnOk", "screen");
				JsonElement line = Receive(other);
				while (line.GetProperty("name").GetString() != "broadcasting")   // the battle's item drops are announced too
					line = Receive(other);
				Assert.Equal(nick, line.GetProperty("args")[0].GetProperty("strNick").GetString());
				Assert.Equal("hello Other", line.GetProperty("args")[0].GetProperty("strMessage").GetString());
				string chat = log.Substring(log.LastIndexOf("ChatLabel:"));
				Assert.Contains(nick + " : hello Other", chat);
				Assert.DoesNotContain("too soon", chat.Split('\n')[0]);

				GameServer.Chat.Broadcast("gmbroadcast", new Dictionary<string, object> { { "strNick", "GM" }, { "strMessage", "Welcome" } });
				log += PlayUntilChatShows(session, "GM[-] : Welcome");
				GameServer.Chat.Broadcast("getitembroadcast", new Dictionary<string, object> { { "strNickname", "Other" }, { "iIndex", 600100000 }, { "iGrade", 3 } });
				log += PlayUntilChatShows(session, "Other got [800080ff]3");
				Assert.True(UI.Battle.m_User_Event.gameObject.activeSelf);
				Assert.Contains(" got ", Helper.GetFindChildComponent<UILabel>(UI.Battle.m_User_Event.transform, "Label").text);
				GameServer.Chat.Broadcast("ncvbroadcast", new Dictionary<string, object> { { "iHour", 20 }, { "iMin", 30 }, { "iTime", 2 }, { "strAct", "Event" } });
				log += PlayUntilChatShows(session, "20시 30분 부터 2동안 Event");
				Assert.Contains("20시 30분", Helper.GetFindChildComponent<UILabel>(UI.Battle.m_User_Event.transform, "Label").text);
				foreach (string chatClass in new[] { "at ChatManager", "at Panel_ChatInfo", "at UserEvent", "at SocketIOClient" })
					Assert.DoesNotContain(chatClass, log);
			}
		}

		/// <summary>Korean only: the start notice opens the GLink notice as the battle starts, the menu's notice button its home.</summary>
		[Fact]
		public void TheKoreanStartNoticeAndTheNoticeButtonReachGLink()
		{
			using (Session session = new Session())
			{
				string log = session.PlayToBattle("Kor");
				Assert.Contains("GLink stand-in: community notice page opened", log);
				Assert.Contains("GLink stand-in: community home page opened", session.Play("tap Menu_UI.OnClick_Notify"));
			}
		}

		static CancellationToken Timeout()
		{
			return new CancellationTokenSource(TimeSpan.FromSeconds(10)).Token;
		}

		static ClientWebSocket Connect(string url)
		{
			ClientWebSocket socket = new ClientWebSocket();
			socket.ConnectAsync(new Uri(url), Timeout()).Wait();
			return socket;
		}

		static void Send(ClientWebSocket socket, string frame)
		{
			socket.SendAsync(new ArraySegment<byte>(Encoding.UTF8.GetBytes(frame)), WebSocketMessageType.Text, true, Timeout()).Wait();
		}

		static JsonElement Receive(ClientWebSocket socket)
		{
			byte[] buffer = new byte[8192];
			WebSocketReceiveResult result = socket.ReceiveAsync(new ArraySegment<byte>(buffer), Timeout()).Result;
			return JsonDocument.Parse(Encoding.UTF8.GetString(buffer, 0, result.Count)).RootElement;
		}

		/// <summary>Plays half-seconds until the chat panel shows the text (the server's frames arrive in real time).</summary>
		static string PlayUntilChatShows(Session session, string text)
		{
			string log = string.Empty;
			for (int i = 0; i < 40 && !log.Contains(text); i++)
			{
				Thread.Sleep(50);
				log += session.Play("wait 0.5", "screen");
			}
			Assert.True(log.Contains(text), "no '" + text + "' in the chat:\n" + log);
			return log;
		}
	}
}
