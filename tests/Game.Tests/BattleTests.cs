using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The auto battle (J3): stage clear through BattleScene with the server stand-in, the tap bonus, and
	/// the damage and stage-advance rules the loop rests on.</summary>
	public class BattleTests
	{
		/// <summary>Battle classes whose exceptions fail a battle test (other screens loaded with the battle UI are not checked).</summary>
		static readonly string[] BattleClasses = { "BattleScene.", "BattleObject.", "BattleMap.", "SimpleAIController.", "SkillController.", "BaseSkill.",
			"AttackController.", "MoveController.", "AnimationController.", "PlayerObject.", "MonsterObject.", "HitRender.", "DeathRender.",
			"MaterialChangeController.", "CameraManager.", "EffectManager.", "BaseEffect.", "Battle_UI.", "Money_UI.", "Menu_UI.", "Packet_GainExp.",
			"Packet_BuffList.", "CharacterStackInfo.", "CharacterAttackInfo." };

		/// <summary>The README start of a new guest (nickname, hero preview, battle button), up to the Battle scene and its first monster.</summary>
		internal static string PlayToBattle(Session session)
		{
			string log = session.PlayToLogin();
			string nick = "B" + Guid.NewGuid().ToString("N").Substring(0, 8);
			log += session.Play("tap Panel_Login.OnClcik_Guest", "wait 3", "input Input " + nick, "tap Panel_NickName.OnOk", "wait 1",
				"tap Panel_CharPreview.OnClick_BattleButton");
			for (int i = 0; i < 20 && Singleton<ObjectManager>.Instance.CurrentEnemy == null; i++)
				log += session.Play("wait 1");
			Assert.True(Singleton<ObjectManager>.Instance.CurrentEnemy != null, "no monster in the battle:\n" + log);
			return log;
		}

		/// <summary>Plays second by second until the log holds that text (at most the given seconds).</summary>
		static string PlayUntil(Session session, string text, int seconds, string log = "")
		{
			for (int i = 0; i < seconds && !log.Contains(text); i++)
				log += session.Play("wait 1");
			Assert.True(log.Contains(text), "no '" + text + "' within " + seconds + " s:\n" + log);
			return log;
		}

		static void AssertNoBattleFault(string log)
		{
			foreach (string line in log.Split('\n'))
				if (line.TrimStart().StartsWith("at ", StringComparison.Ordinal))
					foreach (string cls in BattleClasses)
						Assert.False(line.TrimStart().StartsWith("at " + cls, StringComparison.Ordinal), "battle fault:\n" + log);
		}

		static int Stage => Singleton<MyAccount>.Instance.BattleNormalInfo.CurLevel;

		[Fact]
		public void KillingTheMonsterClearsTheStageAndTheNextOneSpawns()
		{
			using (Session session = new Session())
			{
				string log = PlayToBattle(session);
				Assert.Equal(1, Stage);
				Assert.Contains("[Send] buffstatus", log);
				BattleObject first = Singleton<ObjectManager>.Instance.CurrentEnemy;
				Assert.IsType<MonsterObject>(first);
				Assert.IsType<PlayerObject>(Singleton<ObjectManager>.Instance.CurrentPlayer);

				// The hero runs to the monster and the two fight with the equipped combos until the monster dies.
				log = PlayUntil(session, "[Recv] getcharexp", 60, log);
				Assert.Contains("\"i_GainExp\":1}", log);
				Assert.Contains("\"i_Stage\":2", log);
				log += session.Play("wait 0.5", "screen");
				Assert.Equal(2, Stage);
				BattleObject next = Singleton<ObjectManager>.Instance.CurrentEnemy;
				Assert.NotNull(next);
				Assert.False(next.IsDead);
				Assert.Equal(next.thisStackInfo.MaxHp, next.thisStackInfo.Hp);
				// The money display counts the gold in once its absorb effect has flown (a second).
				log += session.Play("wait 1", "screen");
				Assert.True(Singleton<MyAccount>.Instance.Money_Gold > 0);
				Assert.Contains("Label_Gold: " + Singleton<MyAccount>.Instance.Money_Gold.ToString("#,##0"), log);
				Assert.Contains("Label_Info1: 1F [2/5]", log);
				AssertNoBattleFault(log);
			}
		}

		[Fact]
		public void TappingTheMonsterInTheTapWindowGivesTheBonus()
		{
			using (Session session = new Session())
			{
				string log = PlayToBattle(session);
				BattleObject monster = Singleton<ObjectManager>.Instance.CurrentEnemy;
				// A stunned monster opens the tap window by chance (the slot rates in per mille): roll until it opens.
				for (int i = 0; i < 200 && !monster.IsClickEvent; i++)
					Singleton<BattleScene>.Instance.CombatEvent();
				Assert.True(monster.IsClickEvent);
				long hp = monster.thisStackInfo.Hp;
				log += session.Play("touch " + monster.name);
				Assert.Contains("### TouchEvent Damage : ", log);
				Assert.True(monster.thisStackInfo.Hp < hp || monster.IsDead);
				AssertNoBattleFault(log);
			}
		}

		[Fact]
		public void WithoutATapWindowATouchDoesNothing()
		{
			using (Session session = new Session())
			{
				PlayToBattle(session);
				BattleObject monster = Singleton<ObjectManager>.Instance.CurrentEnemy;
				string log = session.Play("touch " + monster.name, "touch NoSuchObject");
				Assert.DoesNotContain("TouchEvent", log);
				Assert.Contains("touch: no active object NoSuchObject", log);
			}
		}

		/// <summary>Damage follows the tables: the monster's HP from its stat rows, each roll within the DamageCal bands,
		/// and a guarded hit is the clean hit divided by the GuardCalcBase of Basedb.</summary>
		[Fact]
		public void DamageFollowsTheDamageTables()
		{
			using (Session session = new Session())
			{
				PlayToBattle(session);
				TableManager tables = Singleton<TableManager>.Instance;
				BattleObject hero = Singleton<ObjectManager>.Instance.CurrentPlayer;
				BattleObject monster = Singleton<ObjectManager>.Instance.CurrentEnemy;

				ObjectDefine.CharacterStackInfo m = monster.thisStackInfo;
				DBDefine.StatsVarInfo var = tables.GetStatsInfo(monster.GetStatDBIndex());
				Assert.Equal((long)(var.fHpvar2 * m.Str * m.Dur * var.iHpvar1), m.CharMaxHp);

				ObjectDefine.CharacterAttackInfo attack = hero.thisAttackInfo;
				DBDefine.DamageCalInfo cal = attack.DamageCal;
				float moveAtk = 100 * hero.thisStackInfo.Dex * Mathf.Pow(cal.MovedDmgVar, 3);
				float clean = hero.thisStackInfo.AtkUp + moveAtk;
				for (int i = 0; i < 200; i++)
				{
					attack.InitCriticalCount(1f, 1f);
					long damage = attack.GetDamage(true, 100, out int cri);
					float rate = cri == 2 ? 3f : cri == 1 ? 1.5f : 1f;
					Assert.InRange(damage, (long)(clean * rate) - 1, (long)(clean * rate * (1 + cal.RangeHigh)) + 1);
				}

				// The same roll (same seed) clean and guarded, the hero in reach of the monster.
				DBDefine.AttackInfo atk = tables.GetMoveInfo(4101001).AtkInfo;
				hero.transform.position = monster.transform.position - new Vector3(1f, 0f, 0f);
				monster.thisStackInfo.SetMaxHp();
				long full = monster.thisStackInfo.Hp;
				monster.SetAIState(AIDefine.e_AIState.None);
				UnityEngine.Random.InitState(11);
				attack.InitCriticalCount(0f, 0f);
				hero.thisAttackCtrl.Attack(null, atk, DBDefine.e_MovePowerType.Low, 100);
				long cleanHit = full - monster.thisStackInfo.Hp;

				monster.thisStackInfo.SetMaxHp();
				monster.SetAIState(AIDefine.e_AIState.GuardUpper);
				UnityEngine.Random.InitState(11);
				attack.InitCriticalCount(0f, 0f);
				hero.thisAttackCtrl.Attack(null, atk, DBDefine.e_MovePowerType.Low, 100);
				long guardedHit = full - monster.thisStackInfo.Hp;

				Assert.True(cleanHit > 0);
				Assert.Equal(cleanHit / tables.GetGuardCalcBase(), guardedHit);
			}
		}

		static JsonElement Post(string packet, string json)
		{
			using (HttpClient http = new HttpClient())
			{
				string url = "http://" + Environment.GetEnvironmentVariable("GAME_SERVER") + "/" + packet;
				string text = http.PostAsync(url, new StringContent(json, Encoding.UTF8, "application/json")).Result.Content.ReadAsStringAsync().Result;
				return JsonDocument.Parse(text).RootElement;
			}
		}

		/// <summary>Stage advance on the server: each clear moves one stage on and pays the stage's gold; the client spawns
		/// the middle boss, boss and scene boss at the MonsterSpawndb multiples; stage 11 is on the next map (a new scene).</summary>
		[Fact]
		public void ClearsAdvanceTheStageAndBossesComeAtTheSpawnMultiples()
		{
			using (Session session = new Session())
			{
				JsonElement auth = Post("Auth", "{\"s_UUID\":\"\",\"s_Ver\":0}");
				string uuid = auth.GetProperty("s_UUID").GetString();
				string hero = auth.GetProperty("list_OwnPlayers").GetProperty("0").GetString();
				List<int> powderStages = new List<int>();
				long gold = 0;
				for (int stage = 1; stage <= 10; stage++)
				{
					JsonElement reply = Post("getcharexp", "{\"s_UUID\":\"" + uuid + "\",\"s_charIndx\":\"" + hero + "\",\"i_GainExp\":" + stage + "}");
					Assert.Equal(0, reply.GetProperty("i_Result").GetInt32());
					Assert.Equal(stage + 1, reply.GetProperty("i_Stage").GetInt32());
					foreach (JsonElement reward in reply.GetProperty("list_Reward").EnumerateArray())
					{
						if (reward.GetProperty("i_Type").GetInt32() == 0)
							gold += reward.GetProperty("i_EA").GetInt32();
						if (reward.GetProperty("i_Type").GetInt32() == 1)
							powderStages.Add(stage);
					}
				}
				// Powder drops from the bosses only: stage 3, 6, 9 (middle boss), 5 (boss) and 10 (scene boss).
				Assert.Equal(new List<int> { 3, 5, 6, 9, 10 }, powderStages);
				Assert.True(gold > 0);
				Assert.True(Post("getcharexp", "{\"s_UUID\":\"" + uuid + "\",\"s_charIndx\":\"" + hero + "\",\"i_GainExp\":11}")
					.GetProperty("i_Level").GetInt32() > 1);

				// The client's side of the same rule.
				Engine.Reset();
				GameManager.IsAssetBundle = false;
				TableManager tables = Singleton<TableManager>.Instance;
				tables.Init();
				Assert.True(tables.IsSceneBossStage(10));
				Assert.False(tables.IsSceneBossStage(9));
				Assert.Equal(tables.GetMapInfoByStageLevel(1).iIndex, tables.GetMapInfoByStageLevel(10).iIndex);
				Assert.NotEqual(tables.GetMapInfoByStageLevel(10).iIndex, tables.GetMapInfoByStageLevel(11).iIndex);
			}
		}

		/// <summary>A few minutes of play: a level up, the stage 10 scene boss with its banner while the hero runs to it,
		/// and after it the next map's scene (Mapdb: 10 stages a map) with the battle going on.</summary>
		[Fact]
		public void TheSceneBossShowsItsBannerAndClearingItLoadsTheNextMap()
		{
			using (Session session = new Session())
			{
				List<string> scenes = new List<string>();
				Action<string> onLoaded = scene => scenes.Add(scene);
				string log = PlayToBattle(session);
				string firstMap = Singleton<SceneLoadingManager>.Instance.BattleMapInfo.strSceneName;
				Engine.SceneLoaded += onLoaded;
				try
				{
					for (int i = 0; i < 400 && Stage < 10; i++)
						log += session.Play("wait 1");
					Assert.Equal(10, Stage);
					// The banner shows from the boss's spawn until the hero reaches it.
					Transform banner = UI.Battle.transform.Find("BossPlay");
					for (int i = 0; i < 100 && !banner.gameObject.activeSelf; i++)
						log += session.Play("wait 0.1");
					log += session.Play("screen");
					Assert.Equal(ObjectDefine.e_MonsterLevel.SceneBoss, Singleton<BattleScene>.Instance.SpawnMonLevel);
					string boss = Singleton<TableManager>.Instance.GetStringInfo(Singleton<ObjectManager>.Instance.CurrentEnemy.DBInfo.iObjectName);
					Assert.True(banner.gameObject.activeSelf, "no boss banner:\n" + log);
					Assert.Equal(boss + " appears on the Forest Road!", banner.Find("Label").GetComponent<UILabel>().text);
					Assert.Matches("\"i_Level\":[2-9]", log);

					for (int i = 0; i < 400 && Stage < 12; i++)
						log += session.Play("wait 1");
					Assert.True(Stage >= 12, "stuck at stage " + Stage);
					Assert.Contains(Singleton<SceneLoadingManager>.Instance.BattleMapInfo.strSceneName, scenes);
					Assert.NotEqual(firstMap, Singleton<SceneLoadingManager>.Instance.BattleMapInfo.strSceneName);
					Assert.Contains("Battle", scenes);
					AssertNoBattleFault(log);
				}
				finally
				{
					Engine.SceneLoaded -= onLoaded;
				}
			}
		}
	}
}
