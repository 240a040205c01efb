using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class TableTests
	{
		/// <summary>
		/// The Resources path (GameManager.IsAssetBundle false, as when the Login scene opens directly):
		/// TableManager.Init reads all 27 tables at once. Nothing may be logged as an error, and the
		/// character select rests on the two heroes, their English names and their default weapons.
		/// </summary>
		[Fact]
		public void InitLoadsEveryTableAndTheTwoHeroes()
		{
			Engine.Reset();
			GameManager.IsAssetBundle = false;
			GameOption.e_Language language = GameOption.eLanguage;
			StringWriter log = new StringWriter();
			TextWriter console = Console.Out;
			Console.SetOut(log);
			try
			{
				Singleton<TableManager>.Instance.Init();
			}
			finally
			{
				Console.SetOut(console);
			}

			Assert.DoesNotContain("Error:", log.ToString());
			Assert.Empty(Engine.Exceptions);

			TableManager tables = Singleton<TableManager>.Instance;
			List<DBDefine.CharacterInfo> heroes = tables.GetPlayerList();
			// Two heroes, each with its costume sets in index order (the first set is the hero itself).
			Assert.Equal(new[] { "Lexi", "Sherin" }, tables.dicLobyList.ConvertAll(set => tables.GetCharacterSet(set.Index, 0)));
			try
			{
				GameOption.SetLanguage(GameOption.e_Language.Eng);
				Assert.Equal("Lexi Dias", tables.GetStringInfo(heroes[0].iObjectName));
			}
			finally
			{
				GameOption.SetLanguage(language);
			}
			foreach (DBDefine.CharacterInfo hero in heroes)
				Assert.NotNull(tables.GetItemInfo(hero.iDefaultWeapon));
		}
	}
}
