using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class InventoryTests
	{
		/// <summary>Test-only hook: changes the server stand-in's account of this data folder's user.</summary>
		static void SetAccount(Action<GameServer.Account> change)
		{
			lock (GameServer.Account.Gate)
				change(GameServer.Account.Find(PlayerPrefs.GetString("UserID", string.Empty)));
		}

		/// <summary>Puts a new piece of equipment (Itemdb index) in the current hero's bag, as a drop does.</summary>
		static void GiveItem(GameServer.Account account, int index)
		{
			GameServer.Item item = account.NewItem(index, false);
			item.IsNew = true;
			account.Characters[account.CurrentSlot].Inventory.Add(item);
		}

		[Fact]
		public void Scratch1()
		{
			using (Session session = new Session())
			{
				string log = session.PlayToBattle();
				SetAccount(a => { GiveItem(a, 600200000); GiveItem(a, 620030000); GiveItem(a, 620010000); });
				log += session.Play("tap Menu_UI.OnClick_CharacterInfo", "wait 1", "screen", "tap Menu_UI.OnClick_Inventory", "wait 1", "screen",
					"tap UIToggle.Set@Armor0 true", "screen", "tap Character_InvenItem.OnClickEquip", "wait 1", "screen",
					"tap UIToggle.Set@Armor2 true", "tap Character_InvenItem.OnClickItem", "wait 1", "screen",
					"tap UIToggle.Set@ItemInfo true", "tap Character_ItemInfo_UI.OnChangeLockBtn@ItemInfo", "tap Item_InfoWindow.OnClickClose", "wait 1",
					"tap Character_InvenItem.OnClickEquip", "wait 5", "screen", "tap Menu_UI.OnClick_CharacterInfo", "wait 1", "screen");
				File.WriteAllText("/tmp/j11/s1.log", log);
			}
		}
	}
}
