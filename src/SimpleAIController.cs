/*
 * Runs a per-frame state machine for one battle object. It reads CurState and acts on the object
 * and its target through SetAIState. Each frame it first caps horizontal speed, then handles the
 * approach, guard rolls, counter rolls, turn hand-over, death and monster retreat. SelectAttacker
 * and ChangeAttacker set one side of the pair to Action and the other to None. Init must run
 * before Update, because Update uses the cached battle object without a null check.
 */
using UnityEngine;
using ObjectDefine;

public class SimpleAIController : MonoBehaviour
{
	public AIDefine.e_AIState CurState { get; set; }

	private Transform thisTransform;
	private GameObject thisGameObject;

	private BattleObject thisBattleObject;


	/// <summary>
	/// Copied from the battle object in Init. Stays false when no BattleObject component is found.
	/// </summary>
	private bool m_IsPlayer;
	/// <summary>
	/// Gates guard rolls in the Defence state. Starts true.
	/// </summary>
	private bool m_bDefence = true;
	

	// Use this for initialization
	public void Init () 
	{
		thisTransform = transform;
		thisGameObject = gameObject;
		
		thisBattleObject = thisGameObject.GetComponent<BattleObject>();
		
		if (thisBattleObject != null)
		{
			m_IsPlayer = thisBattleObject.IsPlayer;

			if(thisBattleObject.IsMonster)
			{
				{
					m_bDefence = true;
				}
			}
		}

		CurState = AIDefine.e_AIState.None;
	}

	void Update () 
	{
		// Clamps x velocity to ±5 every frame, before the state check, so idle or finished objects
		// are limited too. For example, x = -7.2 becomes -5 while y and z are kept.
		Vector3 vecCurrentBeforeVelocity = thisBattleObject.thisRigidBody.velocity;
		if(Mathf.Abs(vecCurrentBeforeVelocity.x) > 5.0f)
		{	
			thisBattleObject.thisRigidBody.velocity = new Vector3(Mathf.Clamp(vecCurrentBeforeVelocity.x, -5.0f, 5.0f), vecCurrentBeforeVelocity.y, vecCurrentBeforeVelocity.z);
		}

		// None and StageEnd get nothing beyond the speed cap.
		if (CurState == AIDefine.e_AIState.None 
			|| CurState == AIDefine.e_AIState.StageEnd)
		{
			return;
		}
		
		switch (CurState)
		{
		case AIDefine.e_AIState.BattleWait:
			{
				// Only the player starts the approach: it switches itself to Run, moves the scene
				// toward the battle target and locks character change until contact.
				if (m_IsPlayer)
				{
					thisBattleObject.SetAIState(AIDefine.e_AIState.Run);
					
					Singleton<BattleScene>.Instance.MoveToBattleTarget(true);

					if(UI.Panel_CharInfo != null)
					{
						UI.Panel_CharInfo.SetCharChangeEnable(false);
					}
				}
			}
			
			break;
			
		case AIDefine.e_AIState.Run:
			{
				// A missing, dead or unmeasurable target keeps the object in Run, and the check
				// repeats next frame.
				if (thisBattleObject.TargetObject == null || thisBattleObject.TargetTransform == null)
				{
					thisBattleObject.SetAIState(AIDefine.e_AIState.Run);
					
					break;
				}
				
				if (thisBattleObject.TargetObject.IsDead)
				{
					thisBattleObject.SetAIState(AIDefine.e_AIState.Run);
					
					break;
				}
				
				float Distance = 0.0f;
				
				if (!GetIsTargetDistance(out Distance))
				{
					thisBattleObject.SetAIState(AIDefine.e_AIState.Run);
					
					break;
				}
				
				// Contact range is 5.0: a distance of 5.3 keeps running, while 4.8 engages.
				if (Distance > 5.0f)
				{
					thisBattleObject.SetAIState(AIDefine.e_AIState.Run);

					break;
				}

				// SelectAttacker picks who acts first. Then the scene stops moving, boss play is
				// switched off and character change is unlocked.
				SelectAttacker();

				Singleton<BattleScene>.Instance.MoveToBattleTarget(false);

				{
					Singleton<BattleScene>.Instance.SetSceneBossPlay(false, Singleton<SceneLoadingManager>.Instance.CurrentSceneType, 0);
				}

				if(UI.Panel_CharInfo != null)
				{
					UI.Panel_CharInfo.SetCharChangeEnable(true);
				}
			}
			
			break;
			
		case AIDefine.e_AIState.Action:
			{
				// Action and the knock states re-trigger their skill controller calls every frame
				// while the state holds.
				thisBattleObject.thisSkillCtrl.PlayAction ();
			}
			
			break;
			
		case AIDefine.e_AIState.Action_KnockUp:
		case AIDefine.e_AIState.Action_KnockDown:
		case AIDefine.e_AIState.Action_KnockBack:
			{
				thisBattleObject.thisSkillCtrl.PlayKnockAction ();
			}
			
			break;
		
		case AIDefine.e_AIState.Defence:
			{
				ObjectDefine.CharacterStackInfo stat = thisBattleObject.thisStackInfo;
				if(stat == null)
				{
					return;
				}

				// One roll in [0,1] serves both the guard test and the upper/lower choice.
				float fPercent = Random.Range(0.0f, 1.0f);

				bool IsPvp = Singleton<SceneLoadingManager>.Instance.CurrentSceneType == GameDefine.e_SceneType.Pvp;
				
				// The guard chance is the sum of the upper and lower evade stats, taken from the
				// PvP fields in PvP scenes.
				float fDefensePercent = IsPvp ? stat.fPvpEvaup + stat.fPvpEvadn : stat.fEvaup + stat.fEvadn;

				// When a non-player defends and the GuardRateDown buff is active, the buff value
				// caps the guard chance. Chance 0.4 with buff 0.25 becomes 0.25, while 0.2 stays
				// 0.2.
				if (!thisBattleObject.IsPlayer)
				{
					float fGuardRateDown = 0.0f;

					if (Singleton<MyBuffInfo>.Instance.GetIsBuff(DBDefine.e_BuffKind.GuardRateDown, out fGuardRateDown))
					{
						if (fDefensePercent > fGuardRateDown)
						{
							fDefensePercent = fGuardRateDown;
						}
					}
				}

				if ( m_bDefence 
					&& !thisBattleObject.IsAbnormal_Stun 
				    && fPercent <= fDefensePercent)
				{
					float fUpLow = IsPvp ? stat.fPvpEvaup : stat.fEvaup;
					
					// Rolls at or under the upper share guard high and the rest guard low. With
					// upper 0.3, lower 0.2 and roll 0.35, the roll passes 0.5 but exceeds 0.3,
					// giving GuardLower.
					if (fPercent <= fUpLow)
					{
						thisBattleObject.SetAIState(AIDefine.e_AIState.GuardUpper);
					}
					else
					{
						thisBattleObject.SetAIState(AIDefine.e_AIState.GuardLower);
					}
					
					return;
				}

				// A failed roll, a stunned object or a cleared defence flag all end in Damage.
				thisBattleObject.SetAIState(AIDefine.e_AIState.Damage);
			}

			break;
			
		case AIDefine.e_AIState.Skill_End:
			{
				if(thisBattleObject.TargetObject == null)
				{
					break;
				}

				// After this object's skill ends against a living target, a target that can
				// counter rolls for it. Otherwise this object attacks again and the target goes to
				// None, or to Damage if it is stunned and not knocked.
				BattleObject target = thisBattleObject.TargetObject;

				if (!target.IsDead)
				{
					bool IsCounter = target.IsCounter();
					
					if (IsCounter)
					{
						DBDefine.StatsVarInfo TargetStat = Singleton<TableManager>.Instance.GetStatsInfo(target.GetStatDBIndex());
						float fPercent = 0.0f;

						// The counter chance is a slot rate times the target's counter stat.
						// Monsters use the total Slot2 rate and others use the Slot1 rate. In PvP
						// the table's counter rate replaces it.
						if(target.IsMonster)
						{
							float fCount = target.thisSkillCtrl.GetTotalSlotRate(GameDefine.e_ComboBoxSlotType.Slot2);

							fPercent = fCount * TargetStat.fCtavar;
						}
						else
						{
							fPercent = target.thisSkillCtrl.GetSlotRate(GameDefine.e_ComboBoxSlotType.Slot1) * TargetStat.fCtavar;
						}

						if(Singleton<SceneLoadingManager>.Instance.CurrentSceneType == GameDefine.e_SceneType.Pvp)
						{
							fPercent = Singleton<TableManager>.Instance.GetPvpInfo().iCounterRate;
						}

						// A non-player target's chance is capped by an active CounterRateDown
						// buff, the same way GuardRateDown caps guards.
						if (!target.IsPlayer)
						{
							float fCounterRateDown = 0.0f;
							
							if (Singleton<MyBuffInfo>.Instance.GetIsBuff(DBDefine.e_BuffKind.CounterRateDown, out fCounterRateDown))
							{
								if (fPercent > fCounterRateDown)
								{
									fPercent = fCounterRateDown;
								}
							}
						}

						// The roll is on a 0 to 100 scale: with chance 30, a roll of 27.4 counters
						// and a roll of 31 does not.
						float fRandom = Random.Range(0.0f, 100.0f);
						
						if (fRandom <= fPercent)
						{
							target.thisSkillCtrl.PlayCounterAction();
							
							if(target.IsMonster)
							{
								Helper.LogFormat("몬스터 반격 성공 확률:{0} 랜덤 비교 값:{1}", fPercent.ToString("#,##.##"), fRandom.ToString("#,##.##"));
							}
							else
							{
								Helper.LogFormat("플레이어 반격 성공 확률:{0} 랜덤 비교 값:{1}", fPercent.ToString("#,##.##"), fRandom.ToString("#,##.##"));
							}
							
						}
						else
						{
							// A failed counter hands the turn back to this object and idles the
							// target.
							thisBattleObject.SetAIState(AIDefine.e_AIState.Action);
							target.SetAIState(AIDefine.e_AIState.None);
						}
					}
					else
					{
						thisBattleObject.SetAIState(AIDefine.e_AIState.Action);
						
						if (!thisBattleObject.TargetObject.IsAbnormal_Knock)
						{
							if (thisBattleObject.TargetObject.IsAbnormal_Stun)
							{
								thisBattleObject.TargetObject.SetAIState(AIDefine.e_AIState.Damage);
							}
							else
							{
								thisBattleObject.TargetObject.SetAIState(AIDefine.e_AIState.None);
							}
						}
					}
				}
			}

			break;

		case AIDefine.e_AIState.Skill_Knock_End:
			{
				thisBattleObject.thisSkillCtrl.PlayKnockAction();
			}
			break;

		case AIDefine.e_AIState.Skill_Counter_End:
		case AIDefine.e_AIState.Skill_Normal_End:
		case AIDefine.e_AIState.Skill_Finish_End:
			{
				if(thisBattleObject.TargetObject == null)
				{
					break;
				}

				{
					// If neither side is knocked, the turn passes to the target. Otherwise both
					// combos reset and this object attacks again.
					if (!thisBattleObject.IsAbnormal_Knock && thisBattleObject.TargetObject != null && !thisBattleObject.TargetObject.IsAbnormal_Knock)
					{						
						ChangeAttacker();
						Helper.LogFormat("{0} 공격자 전환 {1} -> {2}", CurState.ToString(), gameObject.name, Singleton<TableManager>.Instance.GetStringInfo(thisBattleObject.TargetObject.DBInfo.iObjectName));
					}
					else
					{
						thisBattleObject.thisSkillCtrl.ComboCurrentInit();
						thisBattleObject.TargetObject.thisSkillCtrl.ComboCurrentInit();
						
						thisBattleObject.SetAIState(AIDefine.e_AIState.Action);
					}
				}
			}
				
			break;
			
		case AIDefine.e_AIState.Death:
			{
				// Switching to StageEnd first makes this branch run once. The player's death
				// reports a loss for the current scene type, the other side's death reports a win,
				// and a dead non-player is also removed.
				thisBattleObject.SetAIState(AIDefine.e_AIState.StageEnd);
				
				if (m_IsPlayer)
				{
					if(Singleton<SceneLoadingManager>.Instance.CurrentSceneType == GameDefine.e_SceneType.Battle)
					{
						Singleton<BattleScene>.Instance.StageClear(false);
					}
					else if(Singleton<SceneLoadingManager>.Instance.CurrentSceneType == GameDefine.e_SceneType.Battle_HardCore)
					{
						Singleton<BattleScene>.Instance.HardCoreClear(false);
					}
					else if(Singleton<SceneLoadingManager>.Instance.CurrentSceneType == GameDefine.e_SceneType.Pvp)
					{
						Singleton<BattleScene>.Instance.PvpClear(false);
					}
				}
				else
				{
					if(Singleton<SceneLoadingManager>.Instance.CurrentSceneType == GameDefine.e_SceneType.Battle)
					{
						Singleton<BattleScene>.Instance.StageClear(true);
					}
					else if(Singleton<SceneLoadingManager>.Instance.CurrentSceneType == GameDefine.e_SceneType.Battle_HardCore)
					{
						Singleton<BattleScene>.Instance.HardCoreClear(true);
					}
					else if(Singleton<SceneLoadingManager>.Instance.CurrentSceneType == GameDefine.e_SceneType.Pvp)
					{
						Singleton<BattleScene>.Instance.PvpClear(true);
					}

					Singleton<ObjectManager>.Instance.DeleteEnemy();
				}
			}

			break;

		case AIDefine.e_AIState.MonBackWalk:
			{
				// Only non-players act here. They keep calling WalkFoward(false, true) while the
				// target is within 3.5 or cannot be measured, and return to BattleWait once it is
				// farther than 3.5.
				if (!m_IsPlayer)
				{
					float Distance = 0.0f;
					
					if (!GetIsTargetDistance(out Distance))
					{
						thisBattleObject.WalkFoward(false, true);
						
						break;
					}
					
					if (Distance > 3.5f)
					{	
						thisBattleObject.SetAIState(AIDefine.e_AIState.BattleWait);
					}
					else
					{
						thisBattleObject.WalkFoward(false, true);
					}
				}
			}
			break;
		}
	}
	
	/// <summary>
	/// Returns false with distance 0 when the target object or transform is missing; otherwise it
	/// measures with Helper.GetTargetLen.
	/// </summary>
	private bool GetIsTargetDistance (out float fDistance)
	{
		fDistance = 0.0f;
		
		if (thisBattleObject.TargetObject == null || thisBattleObject.TargetTransform == null)
		{
			return false;
		}
		
		fDistance = Helper.GetTargetLen(thisTransform, thisBattleObject.TargetTransform);
		
		return true;
	}

	/// <summary>
	/// Against a monster, Normal level makes this object attack first and any boss level hands the
	/// first turn to the monster, unless bForceAttack is set. Against a non-monster, the higher
	/// AggressiveValue attacks, with ties going to this object. The attacker's combo is reset
	/// before it enters Action.
	/// </summary>
	public void SelectAttacker(bool bForceAttack = false) 
	{
		if (thisBattleObject.TargetObject == null)
		{
			return;
		}

		bool Is_Attack = false;

		MonsterObject monTarget = thisBattleObject.TargetObject as MonsterObject;
			
		if (monTarget != null)
		{
			if (!bForceAttack)
			{
				switch (monTarget.MonsterLevel)
				{
				case e_MonsterLevel.Normal:
						
					Is_Attack = true;
					
					break;
					
				case e_MonsterLevel.MiddleBoss:
				case e_MonsterLevel.Boss:
				case e_MonsterLevel.SceneBoss:
					
					Is_Attack = false;
					
					break;
				}
			}
			else
			{
				Is_Attack = bForceAttack;
			}
		}
		else
		{
			Is_Attack = thisBattleObject.thisStackInfo.AggressiveValue >= thisBattleObject.TargetObject.thisStackInfo.AggressiveValue;
		}

		if (Is_Attack)
		{
			thisBattleObject.thisSkillCtrl.ComboCurrentInit ();
			thisBattleObject.SetAIState(AIDefine.e_AIState.Action);
			
			thisBattleObject.TargetObject.SetAIState(AIDefine.e_AIState.None);
		}
		else
		{		
			thisBattleObject.SetAIState(AIDefine.e_AIState.None);

			thisBattleObject.TargetObject.thisSkillCtrl.ComboCurrentInit();
			thisBattleObject.TargetObject.SetAIState(AIDefine.e_AIState.Action);
		}
	}
	
	public void ChangeAttacker()
	{
		if (thisBattleObject.TargetObject == null)
		{
			return;
		}
				
		// Both sides get max stun and reset combos. The target becomes the attacker, and pending
		// idle coroutines on both animation controllers are cancelled.
		thisBattleObject.thisStackInfo.SetMaxStun();
		thisBattleObject.TargetObject.thisStackInfo.SetMaxStun();
		
		thisBattleObject.thisSkillCtrl.ComboCurrentInit ();
		thisBattleObject.TargetObject.thisSkillCtrl.ComboCurrentInit ();
		
		thisBattleObject.SetAIState(AIDefine.e_AIState.None);
		
		thisBattleObject.TargetObject.SetAIState(AIDefine.e_AIState.Action);

		thisBattleObject.thisAniCtrl.Cancel_CoroutineIdle();
		thisBattleObject.TargetObject.thisAniCtrl.Cancel_CoroutineIdle();
	}
}
