using System;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
	public class BattleTests
	{
		readonly ITestOutputHelper m_Out;

		public BattleTests(ITestOutputHelper output)
		{
			m_Out = output;
		}

		/// <summary>Posts one packet to the server stand-in, as the client would, and returns the reply.</summary>
		static JsonElement Post(string packet, string json)
		{
			using (HttpClient http = new HttpClient())
			{
				string url = "http://" + Environment.GetEnvironmentVariable("GAME_SERVER") + "/" + packet;
				string text = http.PostAsync(url, new StringContent(json, Encoding.UTF8, "application/json")).Result.Content.ReadAsStringAsync().Result;
				return JsonDocument.Parse(text).RootElement;
			}
		}

		/// <summary>A known account (made with Auth and nickname), logged in by the game's own NetworkManager up to the Battle scene.</summary>
		internal static string PlayToBattle(Session session)
		{
			string output = session.PlayToLogin();
			string uuid = Post("Auth", "{\"s_UUID\":\"\",\"s_Ver\":0}").GetProperty("s_UUID").GetString();
			Post("nickname", "{\"s_UUID\":\"" + uuid + "\",\"s_NickName\":\"Tester" + uuid.Substring(0, 4) + "\"}");
			PlayerPrefs.SetString("UserID", uuid);
			Singleton<NetworkManager>.Instance.Send_Login();
			return output + session.Play("wait 10");
		}

		[Fact]
		public void Scratch()
		{
			using (Session session = new Session())
			{
				string output = PlayToBattle(session);
				output += session.Play("screen");
				for (int i = 0; i < 20; i++)
				{
					output += session.Play("wait 3");
					BattleObject p = Singleton<ObjectManager>.Instance.CurrentPlayer, e = Singleton<ObjectManager>.Instance.CurrentEnemy;
					output += "PROBE t=" + i + " P " + (p == null ? "null" : p.transform.position + " " + p.GetAIState() + " hp " + p.thisStackInfo.Hp + " tgt " + (p.TargetObject != null))
						+ " | E " + (e == null ? "null" : e.transform.position + " " + e.GetAIState() + " hp " + e.thisStackInfo.Hp) + "\n";
				}
				output += session.Play("screen");
				m_Out.WriteLine(output);
			}
		}
	}
}
