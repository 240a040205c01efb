// Part of the server stand-in (stubs/GameServer): the packets the auto battle sends on its own besides the
// stage ones in Battle.cs. inquirydaily (asked once a run after the first buffstatus: is today's daily
// reward still to take) and itemcheck (polled during the battle: has an equipment upgrade of the hero
// finished). Rule for the daily reward: one a UTC day per account; taking it (takecash) sets DailyTakenDay.
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Builder;

namespace GameServer
{
	partial class Account
	{
		/// <summary>UTC day ("yyyy-MM-dd") the daily reward was last taken; null = never.</summary>
		public string DailyTakenDay;

		public static string Today()
		{
			return DateTime.UtcNow.ToString("yyyy-MM-dd");
		}
	}

	static class BattleExtra
	{
		public static void Map(WebApplication app)
		{
			Packets.RouteAccount(app, "inquirydaily", InquiryDaily);
			Packets.RouteCharacter(app, "itemcheck", "s_charIndx", ItemCheck);
		}

		static Dictionary<string, object> InquiryDaily(Account account, Request req)
		{
			Dictionary<string, object> reply = Packets.Ok();
			reply["b_Daily"] = account.DailyTakenDay != Account.Today();
			return reply;
		}

		/// <summary>b_Complete: one of the hero's pieces (worn or in the bag) has an upgrade whose time is up.</summary>
		static Dictionary<string, object> ItemCheck(Character character, Request req)
		{
			long now = Account.NowMs();
			bool complete = false;
			foreach (Item item in character.Equip)
				complete |= item != null && item.Status > 0 && item.CompleteMs <= now;
			foreach (Item item in character.Inventory)
				complete |= item.Status > 0 && item.CompleteMs <= now;
			Dictionary<string, object> reply = Packets.Ok();
			reply["b_Complete"] = complete;
			return reply;
		}
	}
}
