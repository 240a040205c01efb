using System;
using System.IO;
using Xunit;

namespace Game.Tests
{
	public class PvpTests
	{
		[Fact]
		public void Explore()
		{
			string nick = "P" + Guid.NewGuid().ToString("N").Substring(0, 8);
			string dir;
			string log;
			using (Session s = new Session())
			{
				dir = s.DataDir;
				log = s.PlayToLogin() + s.Play("tap Panel_Login.OnClcik_Guest", "wait 3", "input Input " + nick, "tap Panel_NickName.OnOk", "wait 1", "tap Panel_CharPreview.OnClick_BattleButton", "wait 5");
			}
			lock (GameServer.Account.Gate)
				GameServer.Account.FindByNickName(nick).Gold = 50000;
			using (Session s = new Session(dir))
			{
				log += s.Play("wait 3", "tap Panel_Login.OnClcik_Guest", "wait 5", "screen", "tap Menu_UI.OnClick_Pvp", "wait 1",
					"tap Button_Battle_Slot.OnPress_Long@ComboSlotInfo", "wait 1", "screen", "tap Panel_Pvp.OnClick_Search", "wait 1", "screen",
					"tap Panel_Pvp.OnClick_Start", "wait 3", "screen", "wait 10", "screen", "wait 30", "screen", "wait 30", "screen", "tap Panel_Result.OnClick_Ok", "wait 5", "screen");
				File.WriteAllText("/tmp/pvpx/explore.txt", log);
			}
		}
	}
}
