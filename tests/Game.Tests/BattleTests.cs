using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The auto battle: stage clear through BattleScene with the server stand-in, the tap bonus, and
	/// the damage and stage-advance rules the loop rests on.</summary>
	public class BattleTests
	{
		/// <summary>Battle classes whose exceptions fail a battle test (other screens loaded with the battle UI are not checked).</summary>
		static readonly string[] BattleClasses = { "BattleScene.", "BattleObject.", "BattleMap.", "SimpleAIController.", "SkillController.", "BaseSkill.",
			"AttackController.", "MoveController.", "AnimationController.", "PlayerObject.", "MonsterObject.", "HitRender.", "DeathRender.",
			"MaterialChangeController.", "CameraManager.", "EffectManager.", "BaseEffect.", "Battle_UI.", "Money_UI.", "Menu_UI.", "Packet_GainExp.",
			"Packet_BuffList.", "CharacterStackInfo.", "CharacterAttackInfo." };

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
				string log = session.PlayToBattle();
				Assert.Equal(1, Stage);
				Assert.Contains("[Send] buffstatus", log);
				BattleObject first = Singleton<ObjectManager>.Instance.CurrentEnemy;
				Assert.IsType<MonsterObject>(first);
				Assert.IsType<PlayerObject>(Singleton<ObjectManager>.Instance.CurrentPlayer);

				// The hero runs to the monster and the two fight with the equipped combos until the monster dies.
				log = session.PlayUntil(l => l.Contains("[Recv] getcharexp"), "stage clear", 60, log);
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
		public void TappingTheMonsterGivesTheBonusOnlyInTheTapWindow()
		{
			using (Session session = new Session())
			{
				session.PlayToBattle();
				session.PlayUntil(_ => Singleton<ObjectManager>.Instance.CurrentEnemy != null && !Singleton<ObjectManager>.Instance.CurrentEnemy.IsDead, "a monster standing", 20);
				BattleObject monster = Singleton<ObjectManager>.Instance.CurrentEnemy;
				Assert.False(monster.IsClickEvent);
				string log = session.Play("touch " + monster.name);
				Assert.DoesNotContain("TouchEvent", log);

				// The hero's combos stun a monster (its stun gauge a fraction of its HP, StatsVarinfo), and a stun opens the tap
				// window by chance (the slot rates in per mille): play on until it opens.
				log = session.PlayUntil(_ => Singleton<ObjectManager>.Instance.CurrentEnemy != null && Singleton<ObjectManager>.Instance.CurrentEnemy.IsClickEvent, "tap window", 300, log);
				monster = Singleton<ObjectManager>.Instance.CurrentEnemy;
				long hp = monster.thisStackInfo.Hp;
				int stage = Stage;
				log += session.Play("touch " + monster.name);
				Assert.Contains("### TouchEvent Damage : ", log);
				Assert.True(monster.thisStackInfo.Hp < hp || monster.IsDead);
				// The battle goes on after the tap: the next monster spawns and falls.
				log = session.PlayUntil(_ => Stage > stage + 1, "two more clears", 120, log);
				AssertNoBattleFault(log);
			}
		}

		/// <summary>Damage follows the tables: the monster's HP from its stat rows, each roll within the DamageCal bands,
		/// and a guarded hit is the clean hit divided by the GuardCalcBase of Basedb.</summary>
		[Fact]
		public void DamageFollowsTheDamageTables()
		{
			using (Session session = new Session())
			{
				session.PlayToBattle();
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

				// The clean hit stunned it, and a stunned monster cannot guard: its gauge refills as at a turn's change.
				monster.thisStackInfo.SetMaxHp();
				monster.thisStackInfo.SetMaxStun();
				monster.SetAIState(AIDefine.e_AIState.GuardUpper);
				UnityEngine.Random.InitState(11);
				attack.InitCriticalCount(0f, 0f);
				hero.thisAttackCtrl.Attack(null, atk, DBDefine.e_MovePowerType.Low, 100);
				long guardedHit = full - monster.thisStackInfo.Hp;

				Assert.True(cleanHit > 0);
				Assert.Equal(cleanHit / tables.GetGuardCalcBase(), guardedHit);
			}
		}

		/// <summary>Stage advance, played for a few minutes: each clear moves one stage on and pays the stage's gold, powder
		/// only on the bosses, which come at the MonsterSpawndb multiples (middle boss 3, 6, 9, boss 5, scene boss 10); the
		/// scene boss shows its banner while the hero runs to it, a level up comes on the way, and after the scene boss the
		/// next map's scene (Mapdb: 10 stages a map) loads with the battle going on.</summary>
		[Fact]
		public void ClearsAdvanceTheStageWithBossesAtTheSpawnMultiplesAndTheSceneBossLeadsToTheNextMap()
		{
			using (Session session = new Session())
			{
				List<string> scenes = new List<string>();
				Action<string> onLoaded = scene => scenes.Add(scene);
				string log = session.PlayToBattle();
				string firstMap = Singleton<SceneLoadingManager>.Instance.BattleMapInfo.strSceneName;
				Engine.SceneLoaded += onLoaded;
				try
				{
					ObjectDefine.e_MonsterLevel[] spawned = new ObjectDefine.e_MonsterLevel[11];
					log = session.PlayUntil(l =>
					{
						spawned[Stage] = Singleton<BattleScene>.Instance.SpawnMonLevel;
						return Stage >= 10;
					}, "stage 10", 400, log);
					Assert.Equal(10, Stage);
					// The banner shows from the boss's spawn until the hero reaches it.
					Transform banner = UI.Battle.transform.Find("BossPlay");
					for (int i = 0; i < 100 && !banner.gameObject.activeSelf; i++)
						log += session.Play("wait 0.1");
					log += session.Play("screen");
					spawned[10] = Singleton<BattleScene>.Instance.SpawnMonLevel;
					string boss = Singleton<TableManager>.Instance.GetStringInfo(Singleton<ObjectManager>.Instance.CurrentEnemy.DBInfo.iObjectName);
					Assert.True(banner.gameObject.activeSelf, "no boss banner:\n" + log);
					Assert.Equal(boss + " appears on the Forest Road!", banner.Find("Label").GetComponent<UILabel>().text);
					Assert.Matches("\"i_Level\":[2-9]", log);

					log = session.PlayUntil(_ => Stage >= 12, "stage 12", 400, log);
					Assert.Contains(Singleton<SceneLoadingManager>.Instance.BattleMapInfo.strSceneName, scenes);
					Assert.NotEqual(firstMap, Singleton<SceneLoadingManager>.Instance.BattleMapInfo.strSceneName);
					Assert.Contains("Battle", scenes);
					AssertNoBattleFault(log);

					ObjectDefine.e_MonsterLevel N = ObjectDefine.e_MonsterLevel.Normal, M = ObjectDefine.e_MonsterLevel.MiddleBoss;
					Assert.Equal(new[] { N, N, M, N, ObjectDefine.e_MonsterLevel.Boss, M, N, N, M, ObjectDefine.e_MonsterLevel.SceneBoss }, spawned[1..]);
					List<int> powderStages = new List<int>();
					int stage = 1;
					foreach (Match reply in Regex.Matches(log, @"\[Recv\] getcharexp (\{.*\})"))
					{
						Assert.Contains("\"i_Stage\":" + (stage + 1) + ",", reply.Groups[1].Value);
						Assert.Contains("{\"i_Type\":0,", reply.Groups[1].Value);
						if (reply.Groups[1].Value.Contains("{\"i_Type\":1,"))
							powderStages.Add(stage);
						stage++;
					}
					Assert.Equal(new List<int> { 3, 5, 6, 9, 10 }, powderStages);
				}
				finally
				{
					Engine.SceneLoaded -= onLoaded;
				}
			}
		}
	}
}
