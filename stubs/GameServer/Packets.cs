// Part of the server stand-in (stubs/GameServer): the game API's routing. The client POSTs each packet's
// request JSON to /<PacketName>; the reply is one JSON object with i_Result (NetworkDefine.e_ServerErrorId,
// 0 = Succeed) and the keys that packet's Receive() reads.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace GameServer
{
	/// <summary>The codes of NetworkDefine.e_ServerErrorId that the server answers with.</summary>
	static class ErrorId
	{
		public const int Succeed = 0;
		public const int AlreadyAuth = 1111;
		public const int NotExistIndex = 3012;
		public const int NickName_Over_Text_Count = 5011;
		public const int NickName_Already_Name = 5012;
		public const int NickName_Text_NotEnough = 5013;
		public const int NickName_Wrong_Text = 5015;
		public const int NeedClientVersionUp = 7020;
		public const int NotEnoughGold = 2001;
		public const int NotEnoughCash = 2002;
		public const int LowLevel = 2011;
		public const int ReqSkillPoint = 2012;
		public const int AlreadyUnlock = 3001;
		public const int NeedPrerequisites = 3011;
		public const int AlreadyEquiped = 3014;
		public const int RemainTimeCombo = 3015;
		public const int NotEnoughPowder = 2003;
		public const int NotAbleRewardCash = 2010;
		public const int NotEnoughEssence = 2004;
		public const int AlreadyReinforce = 4005;
		public const int AlreadyUpgrade = 4006;
		public const int InvalidateAchivementIndex = 6010;
		public const int AlreadyRewardAchivment = 6011;
		public const int NotAbleRewardAchivment = 6012;
		public const int Coupon_NotFindCode = 8001;
		public const int Coupon_Already_Use = 8002;
		public const int Coupon_OldVer = 8003;
	}

	/// <summary>A packet's request: the JSON object the client sent.</summary>
	class Request
	{
		readonly JsonElement m_Root;

		public Request(string body)
		{
			if (string.IsNullOrWhiteSpace(body))
				body = "{}";
			m_Root = JsonDocument.Parse(body).RootElement;
		}

		public bool Has(string key)
		{
			JsonElement value;
			return m_Root.ValueKind == JsonValueKind.Object && m_Root.TryGetProperty(key, out value) && value.ValueKind != JsonValueKind.Null;
		}

		public string Str(string key)
		{
			if (!Has(key))
				return string.Empty;
			JsonElement value = m_Root.GetProperty(key);
			return value.ValueKind == JsonValueKind.String ? value.GetString() : value.GetRawText();
		}

		public long Long(string key, long missing = 0)
		{
			if (!Has(key))
				return missing;
			JsonElement value = m_Root.GetProperty(key);
			if (value.ValueKind == JsonValueKind.Number)
				return (long)value.GetDouble();
			long parsed;
			return long.TryParse(Str(key), out parsed) ? parsed : missing;
		}

		public int Int(string key, int missing = 0)
		{
			return (int)Long(key, missing);
		}

		public bool Bool(string key)
		{
			if (!Has(key))
				return false;
			JsonElement value = m_Root.GetProperty(key);
			if (value.ValueKind == JsonValueKind.True) return true;
			if (value.ValueKind == JsonValueKind.False) return false;
			return Long(key) != 0;
		}
	}

	public static class Packets
	{
		internal static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		public static void Map(WebApplication app)
		{
			Login.Map(app);
			Battle.Map(app);
			BattleExtra.Map(app);
			BattleTurns.Map(app);
			Combo.Map(app);
			Achieve.Map(app);
			Pvp.Map(app);
			Items.Map(app);
			Shop.Map(app);
		}

		/// <summary>Maps POST /name to the handler, which returns the reply's keys (i_Result added when absent).</summary>
		internal static void Route(WebApplication app, string name, Func<Request, Dictionary<string, object>> handler)
		{
			app.MapPost("/" + name, async (HttpContext context) =>
			{
				string body;
				using (StreamReader reader = new StreamReader(context.Request.Body))
					body = await reader.ReadToEndAsync();
				Dictionary<string, object> reply;
				lock (Account.Gate)
				{
					try
					{
						Request request = new Request(body);
						reply = handler(request);
						Push.Append(request, reply);
					}
					catch (Exception e)
					{
						Console.WriteLine("[GameServer] " + name + " failed: " + e.GetType().Name + ": " + e.Message);
						reply = Error(ErrorId.NotExistIndex);
					}
				}
				Dictionary<string, object> ordered = new Dictionary<string, object>();
				ordered["i_Result"] = reply.ContainsKey("i_Result") ? reply["i_Result"] : ErrorId.Succeed;
				foreach (KeyValuePair<string, object> pair in reply)
					ordered[pair.Key] = pair.Value;
				return Results.Text(JsonSerializer.Serialize(ordered, JsonOptions), "application/json");
			});
		}

		/// <summary>Route for a packet of one account: the handler gets the account the request's s_UUID names; an
		/// unknown s_UUID is answered NotExistIndex.</summary>
		internal static void RouteAccount(WebApplication app, string name, Func<Account, Request, Dictionary<string, object>> handler)
		{
			Route(app, name, req =>
			{
				Account account = Account.Find(req.Str("s_UUID"));
				return account == null ? Error(ErrorId.NotExistIndex) : handler(account, req);
			});
		}

		/// <summary>Route for a packet of one hero: the handler gets the character whose UID the request's key holds; an
		/// unknown UID is answered NotExistIndex.</summary>
		internal static void RouteCharacter(WebApplication app, string name, string key, Func<Character, Request, Dictionary<string, object>> handler)
		{
			Route(app, name, req =>
			{
				Character character = Account.FindCharacter(req.Str(key));
				return character == null ? Error(ErrorId.NotExistIndex) : handler(character, req);
			});
		}

		internal static Dictionary<string, object> Error(int code)
		{
			return new Dictionary<string, object> { { "i_Result", code } };
		}

		internal static Dictionary<string, object> Ok()
		{
			return new Dictionary<string, object> { { "i_Result", ErrorId.Succeed } };
		}

		/// <summary>One reward line of a reply: {i_Type, i_EA}.</summary>
		internal static Dictionary<string, object> Reward(int type, int amount)
		{
			return new Dictionary<string, object> { { "i_Type", type }, { "i_EA", amount } };
		}
	}
}
