// Part of the server stand-in (stubs/GameServer): the push packets (autosell, reciveachivement,
// noticebroadcasting). HTTP has no push, so a push is queued for its account and rides on that account's
// next reply, under the reserved key list_Push: [{"s_Name": packet name, "i_Result": 0, ...the packet's keys}].
// The client's NetworkManager hands each entry, after the reply's own Receive(), to a new packet of that name.
// The account of a reply is the request's s_UUID, else the owner of its character key, else the reply's s_UUID
// (a new account). Before the queue is read, the account's new drops go through auto-sell (Items.SellNewDrops),
// so a drop's gold arrives with the reply that made the drop, and the achievement counts are checked
// (Achieve.Progress), so a kill's reciveachivement arrives with the reply that counted it.
// Rule for noticebroadcasting: the first reply to an account on a new UTC day (after one on an earlier day)
// carries it. The client (BroadCastPacket) then asks inquirydaily, but GameManager.GetIsDailyReward asks only once
// a run (after the battle's first buffstatus as well), so a run across midnight does not ask again.
using System.Collections.Generic;

namespace GameServer
{
	partial class Account
	{
		public string NoticeDay;    // UTC day of this account's last reply (Account.Today)
	}

	static class Push
	{
		public const string Key = "list_Push";
		static readonly string[] CharKeys = { "s_charIndx", "s_CharIdx", "s_charIdx", "s_character" };
		// Pushes are queued and read under Account.Gate, as every request runs.
		static readonly Dictionary<Account, List<Dictionary<string, object>>> Queues = new Dictionary<Account, List<Dictionary<string, object>>>();

		/// <summary>Queues the push packet for the account: it is delivered with the account's next reply.</summary>
		public static void Send(Account account, string packetName, Dictionary<string, object> keys)
		{
			if (account == null)
				return;
			Dictionary<string, object> entry = new Dictionary<string, object>();
			entry["s_Name"] = packetName;
			entry["i_Result"] = ErrorId.Succeed;
			foreach (KeyValuePair<string, object> pair in keys)
				entry[pair.Key] = pair.Value;
			List<Dictionary<string, object>> queue;
			if (!Queues.TryGetValue(account, out queue))
				Queues[account] = queue = new List<Dictionary<string, object>>();
			queue.Add(entry);
		}

		/// <summary>Called by Packets.Route (under Account.Gate) with each reply: adds the account's queued pushes.</summary>
		internal static void Append(Request req, Dictionary<string, object> reply)
		{
			Account account = Owner(req, reply);
			if (account == null)
				return;
			Items.SellNewDrops(account);
			Achieve.Progress(account);
			string today = Account.Today();
			if (account.NoticeDay != null && account.NoticeDay != today)
				Send(account, "noticebroadcasting", new Dictionary<string, object>());
			account.NoticeDay = today;

			List<Dictionary<string, object>> queue;
			if (!Queues.TryGetValue(account, out queue) || queue.Count == 0)
				return;
			Queues.Remove(account);
			reply[Key] = queue;
		}

		static Account Owner(Request req, Dictionary<string, object> reply)
		{
			Account account = Account.Find(req.Str("s_UUID"));
			if (account != null)
				return account;
			foreach (string key in CharKeys)
			{
				Character character = Account.FindCharacter(req.Str(key));
				if (character != null)
					return character.Owner;
			}
			object uuid;
			if (reply.TryGetValue("s_UUID", out uuid))
				return Account.Find(uuid as string);
			return null;
		}
	}
}
