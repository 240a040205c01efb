using UnityEngine;

/// <summary>
/// Lands one skill hit on the owner's target: works out the damage from the owner's attack info
/// (DamageCalDB rules in CharacterAttackInfo) and the level damage balance, then applies it as a
/// guarded or a clean hit, with the hit reaction from the move target status table.
/// </summary>
public class AttackController : MonoBehaviour
{
	private BattleObject thisBattleObject = null;

	public void Init()
	{
		thisBattleObject = gameObject.GetComponent<BattleObject>();
	}

	//---------------------------------------------
	// 공격 (스킬의 타격 시점에 호출)
	//---------------------------------------------
	public void Attack(BaseSkill Skill, DBDefine.AttackInfo AtkInfo, DBDefine.e_MovePowerType PowerType, int AttackValue)
	{
		if(thisBattleObject == null)
			Init();

		if(thisBattleObject == null || thisBattleObject.IsDead)
			return;

		BattleObject Target = thisBattleObject.TargetObject;
		// A target that is already down takes no more hits, so the death sequence starts once.
		if(Target == null || Target.IsDead || Target.GetAIState() == AIDefine.e_AIState.Death)
			return;

		if(thisBattleObject.thisAttackInfo == null || Target.thisStackInfo == null)
			return;

		// 타격 가능 거리 밖이면 빗나감 (0 은 거리 제한 없음)
		float Distance = 0.0f;
		if(AtkInfo.fDmagePossibleDistance > 0.0f && Helper.GetTargetLenExceptRadius(thisBattleObject, out Distance))
		{
			if(Distance > AtkInfo.fDmagePossibleDistance)
				return;
		}

		DBDefine.MoveTargetStatusInfo StatusInfo = Singleton<TableManager>.Instance.GetMoveTargetStatusInfo(AtkInfo.iTargetStatus);

		// 방어 중인지 (기절, 넉 상태에서는 방어 불가)
		AIDefine.e_AIState TargetState = Target.GetAIState();
		bool IsGuard = (TargetState == AIDefine.e_AIState.GuardUpper || TargetState == AIDefine.e_AIState.GuardLower)
						&& Target.IsAbnormal_Knock == false && Target.IsAbnormal_Stun == false;

		// 데미지 계산 : 하단 공격은 하단 공격력, 그 외는 상단 공격력
		bool IsAttackUp = (AtkInfo.ePosType != DBDefine.e_AttackPosType.Low);
		int CriType = 0;
		long Damage = thisBattleObject.thisAttackInfo.GetDamage(IsAttackUp, AttackValue, out CriType);

		// 레벨 차이 밸런스
		float fBalance = thisBattleObject.DamageBalance;
		if(fBalance > 0.0f)
			Damage = (long)(Damage * fBalance);

		// 방어 시 데미지 감소 (GuardCalcBase 로 나눈다)
		if(IsGuard)
		{
			int GuardCalcBase = Singleton<TableManager>.Instance.GetGuardCalcBase();
			if(GuardCalcBase > 0)
				Damage = Damage / GuardCalcBase;
		}

		if(Damage < 0)
			Damage = 0;

		if(IsGuard)
			GuardHit(Target, StatusInfo, Damage, CriType);
		else
			CleanHit(Target, AtkInfo, StatusInfo, PowerType, Damage, CriType);
	}

	// 방어 성공 : 방어 모션, 기절 게이지는 줄지 않음
	void GuardHit(BattleObject Target, DBDefine.MoveTargetStatusInfo StatusInfo, long Damage, int CriType)
	{
		Target.Damage(Damage, CriType, true);

		if(Target.IsDead)
		{
			StartDeath(Target, StatusInfo);
			return;
		}

		if(StatusInfo != null && string.IsNullOrEmpty(StatusInfo.strAniClipName[0]) == false)
			Target.DamageSequence(StatusInfo.strAniClipName[0]);
	}

	// 정타
	void CleanHit(BattleObject Target, DBDefine.AttackInfo AtkInfo, DBDefine.MoveTargetStatusInfo StatusInfo, DBDefine.e_MovePowerType PowerType, long Damage, int CriType)
	{
		// Read before the damage, because the last hit clears the stun.
		bool IsStunHit = Target.IsAbnormal_Stun;

		Target.Damage(Damage, CriType, false);

		if(thisBattleObject.IsPlayer && UI.Battle != null)
			UI.Battle.AddHit();

		PlayHitEffect(Target, StatusInfo);
		PlayHitSound(StatusInfo);

		if(Target.IsDead)
		{
			StartDeath(Target, StatusInfo);
			return;
		}

		Singleton<CameraManager>.Instance.SetHitCameraShake(PowerType);

		// A finishing blow on a stunned target knocks it up, back or down by the attack height.
		if(IsStunHit && thisBattleObject.GetAIState() == AIDefine.e_AIState.Skill_Finish && Target.IsAbnormal_Knock == false)
		{
			Target.SetAbnormal_Knock(true, AtkInfo.ePosType);
			return;
		}

		// Knocked targets react through their own knock and airing clips (BattleObject.Damage).
		if(Target.IsAbnormal_Knock)
			return;

		Helper.DamagePushObject(Target, PowerType);

		if(Target.IsAbnormal_Stun == false)
		{
			string ClipName = GetDamageClipName(StatusInfo, PowerType);
			if(string.IsNullOrEmpty(ClipName) == false)
				Target.DamageSequence(ClipName);
			else
				Target.thisAniCtrl.PlayAniClip(AnimationDefine.e_AniState.Hit, 1.0f, 0.0f);
		}
	}

	// 타격 세기에 따른 피격 모션 (약, 중, 강)
	string GetDamageClipName(DBDefine.MoveTargetStatusInfo StatusInfo, DBDefine.e_MovePowerType PowerType)
	{
		if(StatusInfo == null)
			return string.Empty;

		int ixClip = 1;
		switch(PowerType)
		{
		case DBDefine.e_MovePowerType.Middle:	ixClip = 2;	break;
		case DBDefine.e_MovePowerType.High:		ixClip = 3;	break;
		}

		return StatusInfo.strAniClipName[ixClip];
	}

	// 피격 이펙트 : 타겟 또는 공격자 위치
	void PlayHitEffect(BattleObject Target, DBDefine.MoveTargetStatusInfo StatusInfo)
	{
		if(StatusInfo == null || StatusInfo.iEffectIndex == 0)
			return;

		DBDefine.EffectInfo EffectInfo = Singleton<TableManager>.Instance.GetEffectInfo(StatusInfo.iEffectIndex);
		if(EffectInfo == null || string.IsNullOrEmpty(EffectInfo.strName))
			return;

		BattleObject EffectOwner = StatusInfo.IsEffectGenerateTarget ? Target : thisBattleObject;
		Transform Socket = EffectOwner.thisSocketInfo.GetSocketAll() != null ? EffectOwner.thisSocketInfo.GetSocket(EffectInfo.eSocketType) : null;

		if(Socket == null)
			Singleton<EffectManager>.Instance.PlayEffect(EffectInfo.strName, EffectOwner.transform.position, Vector3.zero, Vector3.one);
		else if(EffectInfo.IsAttach)
			Singleton<EffectManager>.Instance.PlayEffect(EffectInfo.strName, Socket, Vector3.zero, Vector3.zero, Vector3.one);
		else
			Singleton<EffectManager>.Instance.PlayEffect(EffectInfo.strName, Socket.position, Vector3.zero, Vector3.one);
	}

	// 피격 사운드 : 등록된 것 중 하나
	void PlayHitSound(DBDefine.MoveTargetStatusInfo StatusInfo)
	{
		if(StatusInfo == null)
			return;

		int Count = 0;
		for(int i = 0; i < StatusInfo.strSoundName.Length; ++i)
		{
			if(string.IsNullOrEmpty(StatusInfo.strSoundName[i]) == false)
				Count = i + 1;
		}

		if(Count == 0)
			return;

		string strSound = StatusInfo.strSoundName[Random.Range(0, Count)];
		if(string.IsNullOrEmpty(strSound) == false)
			Singleton<SoundManager>.Instance.HitSound(strSound);
	}

	// 죽음 시퀀스 시작
	void StartDeath(BattleObject Target, DBDefine.MoveTargetStatusInfo StatusInfo)
	{
		string strDeathName = (StatusInfo != null && StatusInfo.strDeathClipName != null) ? StatusInfo.strDeathClipName : string.Empty;
		Target.StartCoroutine(Target.Coroutine_Death(strDeathName));
	}
}
