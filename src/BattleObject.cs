/*
 * Base behaviour for every combatant in a battle. Init finds or adds a Rigidbody and a set of
 * controller and render components on the same GameObject, initialises each, then sets sockets,
 * shadows and the hit layer. Stats flow from SetDBInfo and SetBattleInfo into the stack info, then
 * into the attack info and the equipped weapon, so the stack info must exist before the attack
 * info is built. Movement, guard and knock requests go through SetAIState, which stores the new AI
 * state and drives animation, sound and effects; Damage and the abnormal-state setters call back
 * into it. Every frame, Update clamps height and wall positions and ticks the stack info.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

////////////////////////////
// 전투에 등장하는 대상들의 BaseClass
////////////////////////////
public class BattleObject : BaseObject
{
	/// <summary>
	/// Found or added by InitInnerComponent; stays null until Init runs, so the movement and
	/// AddForce helpers do nothing before then.
	/// </summary>
	protected Rigidbody			m_RigidBody;				// 이동
	protected AnimationController m_AniCtrl;				// 애니메이션 컨트롤러
	protected SkillController	m_SkillCtrl;				// 스킬 컨트롤러
	protected PartsChangeController m_PartsChangeCtrl;      // 파츠 변경 컨트롤러
	protected MoveController	m_MoveCtrl;					// 이동 컨트롤러
	protected AttackController	m_AttackCtrl;				// 타격 컨트롤러
	protected SimpleAIController m_AICtrl;					// AI 컨트롤러
	protected MaterialChangeController m_MatChangeCtrl;		// 머터리얼 체인지
	private HitRender			m_HitRenderer;				// 히트 렌더
	private DeathRender			m_DeathRenderer;			// 죽음 렌더
	protected ObjectDefine.ObjectSocketInfo m_SocketInfo;	// Socket
	protected ObjectDefine.e_ObjectType m_ObjectType;		// 전투오브젝트 타입
	/// <summary>
	/// Applied both to the body in Init and to each weapon in LoadWeapon, so weapons share the
	/// body's hit layer.
	/// </summary>
	protected int				thisLayer;					// 타격시 충돌체크 Layer

	/// <summary>
	/// Built lazily by SetCharacterAttackInfo and reused afterwards; null until stats are first
	/// set.
	/// </summary>
	protected ObjectDefine.CharacterAttackInfo m_AttackInfo;	// 현재 공격 정보
	protected GameObject		m_objWeapon_L;				// 무기 (왼손) Only Player and NPC
	protected GameObject		m_objWeapon_R;				// 무기 (오른손)
	/// <summary>
	/// Holds the first space-separated token of the weapon's first material name, used as the
	/// prefix for grade materials; it is empty when the weapon has no MeshRenderer or material.
	/// </summary>
	private string				m_strWeapon_L_MatDefName = string.Empty;						// 현재 등록 중인 왼손 무기 원본 DefName 이름
	private string				m_strWeapon_R_MatDefName = string.Empty;						// 현재 등록 중인 오른손 무기 원본 DefName 이름

	// Property Area ////////////////////////////////
	public ObjectDefine.ObjectSocketInfo thisSocketInfo
	{
		get{ return m_SocketInfo; }
	}

	public ObjectDefine.e_ObjectType thisObjectType
	{
		get{ return m_ObjectType; }
	}

	public bool IsPlayer
	{
		// IsPlayer and IsMonster only compare the type, so an object can be neither.
		get{ return (thisObjectType == ObjectDefine.e_ObjectType.Player); }
	}
	public bool IsMonster
	{
		get { return (thisObjectType == ObjectDefine.e_ObjectType.Monster); }
	}

	/// <summary>
	/// Created on the first SetBattleInfo call and null before it; Update dereferences it every
	/// frame without a check.
	/// </summary>
	public ObjectDefine.CharacterStackInfo thisStackInfo{ get; private set; }

	public ObjectDefine.CharacterAttackInfo thisAttackInfo { get { return m_AttackInfo; } }

	/// <summary>
	/// Changed only through SetTargetObject; Damage and SetAbnormal_Knock read it directly.
	/// </summary>
	public BattleObject TargetObject{ get ; private set ; }
	public Transform TargetTransform { get; private set; }

	public DBDefine.CharacterInfo DBInfo{ get; private set; }

	public ObjectDefine.BaseCharacterInfo thisBaseCharInfo { get; private set; }

	/// <summary>
	/// Damage reads this right after the stack info applies the hit, to decide whether to run the
	/// death branch.
	/// </summary>
	public bool IsDead{ get; set ; }
	public bool IsClickEvent {get; set;}

	/// <summary>
	/// Stun and knock change only through SetAbnormal_Stun and SetAbnormal_Knock, which guard
	/// against repeats.
	/// </summary>
	public bool IsAbnormal_Stun{ get; private set ; }
	public bool IsAbnormal_Knock{ get; private set ; }
	public bool IsAbnormal_Airing{ get; set ; }

	public Rigidbody thisRigidBody
	{
		get{ return m_RigidBody; }
	}

	/// <summary>
	/// Copied from a CapsuleCollider in InitInnerComponent and left at 0 without one; Update uses
	/// twice the radius as the wall margin.
	/// </summary>
	public float thisRadius{ get; private set; }
	public float thisHeight{ get; private set; } 

	public int WinAniNum { get; set; }
	public int LoseAniNum { get; set; }

	// Controller 들을 null check
	public AnimationController thisAniCtrl
	{
		get
		{
			// These getters call the matching Init method only while the field is null, and that
			// method reuses an existing component or adds one, so access before Init still yields
			// a ready controller.
			if(m_AniCtrl == null)
			{
				InitAniController();	
			}

			return m_AniCtrl;
		}
	}

	public SkillController thisSkillCtrl
	{
		get
		{
			if(m_SkillCtrl == null)
			{
				InitSkillController();
			}

			return m_SkillCtrl;
		}
	}

	public PartsChangeController thisPartsChangeCtrl
	{
		get
		{
			if(m_PartsChangeCtrl == null)
			{
				InitPartsChangeController();
			}

			return m_PartsChangeCtrl;
		}
	}

	public MoveController thisMoveCtrl
	{
		get
		{
			if(m_MoveCtrl == null)
			{
				InitMoveController();
			}

			return m_MoveCtrl;
		}
	}

	public AttackController thisAttackCtrl
	{
		get
		{
			if(m_AttackCtrl == null)
			{
				InitAttackController();
			}

			return m_AttackCtrl;
		}
	}

	public SimpleAIController thisAICtrl
	{
		get
		{
			if(m_AICtrl == null)
			{
				InitAIController();
			}

			return m_AICtrl;
		}
	}

	public MaterialChangeController thisMaterialChangeCtrl
	{
		get
		{
			if(m_MatChangeCtrl == null)
			{
				InitMatChangeController();
			}

			return m_MatChangeCtrl;
		}
	}

	/// <summary>
	/// Set from the level gap in SetTargetObject; it stays 0 until a non-null target is assigned.
	/// </summary>
	public float DamageBalance{ get; private set; }

	// Function Area  ////////////////////////////////

	//---------------------------------------------
	// 초기화
	//---------------------------------------------
	public override void Init ()
	{
		// The Rigidbody and collider sizes are read before the controllers are set up, and the
		// sockets are initialised after the renderers.
		base.Init ();

		InitInnerComponent(); // 캐릭터 부모 레벨의 rigidbody 등의 컴포넌트 초기화

		InitAniController();	// 애니메이션 컨트롤러 초기화
		InitSkillController();	// 스킬 컨트롤러 초기화
		InitMoveController();	// 이동 컨트롤러 초기화
		InitAttackController(); // 공격 컨트롤러 초기화
		InitAIController();		// AI 컨트롤러 초기화
		InitMatChangeController();	// 머터리얼 교체 컨트롤러 초기화
		InitRenderer();		// 렌더러 초기화

		// LoadWeapon parents weapons to these sockets, so Init must come before SetBattleInfo.
		m_SocketInfo.Init(thisGameObject);// 소켓 초기화

		Helper.SetOffShadowSetting(thisGameObject, true, false);

		// Only covers children that exist now; weapons loaded later get the layer in LoadWeapon.
		Helper.SetObjectLayer(thisGameObject, thisLayer);

		// Win and lose animation numbers go back to 0 on every Init.
		WinAniNum = 0;
		LoseAniNum = 0;
	}

	//---------------------------------------------
	// Compoenents 초기화
	//---------------------------------------------
	void InitInnerComponent()
	{
		// Rigidbody
		m_RigidBody = thisGameObject.GetComponent<Rigidbody>();
		// Reuses an existing Rigidbody or adds one.
		if(m_RigidBody == null)
		{
			m_RigidBody = thisGameObject.AddComponent<Rigidbody>();
		}
		if(m_RigidBody != null)
		{
			m_RigidBody.mass = 1.0f;
			m_RigidBody.drag = 0.0f;
			m_RigidBody.angularDrag = 0.05f;
			m_RigidBody.isKinematic = false;
			m_RigidBody.interpolation = RigidbodyInterpolation.None;
			m_RigidBody.velocity = Vector3.zero;
			m_RigidBody.angularVelocity = Vector3.zero;
			// Freezing Z position and every rotation axis keeps physics in the X-Y plane. Zeroed
			// velocities make a reused object start at rest, and gravity stays on.
			m_RigidBody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezeRotationY;
			m_RigidBody.useGravity = true;
		}

		// CapsuleCollider
		CapsuleCollider col = thisGameObject.GetComponent<CapsuleCollider>();
		// Without a CapsuleCollider, radius and height keep their previous values.
		if(col != null)
		{
			thisRadius = col.radius;
			thisHeight = col.height;
		}
	}

	//---------------------------------------------
	// AnimationController 초기화 및 할당
	//---------------------------------------------
	void InitAniController()
	{
		// Init(true) runs even when the component already existed, so calling this again
		// reinitialises the same controller.
		m_AniCtrl = thisGameObject.GetComponent<AnimationController>();
		if(m_AniCtrl == null)
		{
			m_AniCtrl = thisGameObject.AddComponent<AnimationController>();
		}

		m_AniCtrl.Init(true);
	}

	//---------------------------------------------
	// SkillController  초기화 및 할당
	//---------------------------------------------
	void InitSkillController()
	{
		m_SkillCtrl = thisGameObject.GetComponent<SkillController>();
		if(m_SkillCtrl == null)
		{
			m_SkillCtrl = thisGameObject.AddComponent<SkillController>();
		}

		m_SkillCtrl.Init();
	}
	//---------------------------------------------
	// CharactoerParts  초기화 및 할당
	//---------------------------------------------
	void InitPartsChangeController()
	{
		m_PartsChangeCtrl = thisGameObject.GetComponent<PartsChangeController>();
		if(m_PartsChangeCtrl == null)
		{
			m_PartsChangeCtrl = thisGameObject.AddComponent<PartsChangeController>();
		}

		m_PartsChangeCtrl.Init();
	}

	//---------------------------------------------
	// MoveController  초기화 및 할당
	//---------------------------------------------
	void InitMoveController()
	{
		m_MoveCtrl = thisGameObject.GetComponent<MoveController>();
		if(m_MoveCtrl == null)
		{
			m_MoveCtrl = thisGameObject.AddComponent<MoveController>();
		}

		m_MoveCtrl.Init();
	}

	//---------------------------------------------
	// AttackController  초기화 및 할당
	//---------------------------------------------
	void InitAttackController()
	{
		m_AttackCtrl = thisGameObject.GetComponent<AttackController>();
		if(m_AttackCtrl == null)
		{
			m_AttackCtrl = thisGameObject.AddComponent<AttackController>();
		}

		m_AttackCtrl.Init();

	}
	//---------------------------------------------
	// AIController 초기화 및 할당
	//---------------------------------------------
	void InitAIController()
	{
		m_AICtrl = thisGameObject.GetComponent<SimpleAIController>();
		if(m_AICtrl == null)
		{
			m_AICtrl = thisGameObject.AddComponent<SimpleAIController>();
		}

		m_AICtrl.Init();
	}

	//---------------------------------------------
	// MaterialChangeController 초기화 및 할당
	//---------------------------------------------
	void InitMatChangeController()
	{
		m_MatChangeCtrl = thisGameObject.GetComponent<MaterialChangeController>();
		if(m_MatChangeCtrl == null)
		{
			m_MatChangeCtrl = thisGameObject.AddComponent<MaterialChangeController>();
		}

		m_MatChangeCtrl.Init();
	}


	//---------------------------------------------
	// 렌더러 초기화 및 할당
	//---------------------------------------------
	void InitRenderer()
	{
		// Called from Init and again from the private ChangeMaterial, so the hit and death
		// renderers are rebuilt against the current materials.
		m_HitRenderer = thisGameObject.GetComponent<HitRender>();
		if(m_HitRenderer == null)
		{
			m_HitRenderer = thisGameObject.AddComponent<HitRender>();
		}
		
		m_HitRenderer.Init();

		m_DeathRenderer = thisGameObject.GetComponent<DeathRender>();
		if(m_DeathRenderer == null)
		{
			m_DeathRenderer = thisGameObject.AddComponent<DeathRender>();
		}
		
		m_DeathRenderer.Init();
	}

	//---------------------------------------------
	// 릴리즈
	//---------------------------------------------
	public override void Release ()
	{
		// Releases only the animation, skill, parts, hit and death components; the move, attack,
		// AI and material controllers are left as they are.
		base.Release ();

		if(m_AniCtrl != null)						m_AniCtrl.Release();
		if(m_SkillCtrl != null)						m_SkillCtrl.Release();
		if(m_PartsChangeCtrl != null)               m_PartsChangeCtrl.Release();
		if(m_HitRenderer != null)					m_HitRenderer.Release();
		if(m_DeathRenderer != null)					m_DeathRenderer.Release();

		// Weapons are destroyed at once and their fields cleared, so a later LoadWeapon creates
		// fresh ones.
		if(m_objWeapon_L != null)					{ MonoBehaviour.DestroyImmediate(m_objWeapon_L); m_objWeapon_L = null; }
		if(m_objWeapon_R != null)					{ MonoBehaviour.DestroyImmediate(m_objWeapon_R); m_objWeapon_R = null; }

		// This also stops the coroutines this object started, including the death scene Damage
		// starts on it and Coroutine_ReDamageSequence.
		if(thisGameObject != null)					StopAllCoroutines ();
	}

	//---------------------------------------------
	// 이동 시작
	//---------------------------------------------
	public void WalkFoward(bool IsForward, bool Mirror = true)
	{
		// Returns silently before Init. Forward plays Walk and backward plays Walk_Back, both at
		// rate 1 with no blend.
		if(m_MoveCtrl == null || m_AniCtrl == null)
			return;

		// 이동 방향 (앞 우선, 뒤)
		m_MoveCtrl.WalkFoward(IsForward, Mirror);

		if(IsForward)			{ m_AniCtrl.PlayAniClip(AnimationDefine.e_AniState.Walk, 1.0f, 0.0f); }
		else if(!IsForward)		{ m_AniCtrl.PlayAniClip(AnimationDefine.e_AniState.Walk_Back, 1.0f, 0.0f); }
	}

	//---------------------------------------------
	// 이동 시작
	//---------------------------------------------
	public void RunFoward(bool IsFoward = true, bool Mirror = true)
	{
		// Needs thisBaseCharInfo, so an object set up only through SetDBInfo or the level-only
		// SetBattleInfo never runs through this method.
		if(m_MoveCtrl == null || m_AniCtrl == null || thisBaseCharInfo == null)
			return;

		// PassiveSkill 특수 속도 추가
		float fExSpeed = 0.0f;
		PassiveSkillDefine.PassiveSkill passive = null;
		// The run-speed passive adds run speed. The move call gets only the extra, RunSpeed * fValue,
		// while the animation plays at 1 + fValue. With no such passive the extra is 0 and the
		// animation rate is 1.
		if(thisBaseCharInfo.PassiveSkill.TryGetValue((int)DBDefine.e_PassiveKind.RunSpeedUp, out passive))
			fExSpeed = passive.fValue;

		// 이동 방향 (앞 우선, 뒤)
		m_MoveCtrl.RunFoward(IsFoward, Mirror, m_MoveCtrl.RunSpeed * fExSpeed);
		// With a RunSpeed of 5 and an fValue of 0.2, the move call gets an extra 1.0 and the run
		// clip plays at 1.2.
		m_AniCtrl.PlayAniClip(AnimationDefine.e_AniState.Run, (1.0f + fExSpeed), 0.0f);
	}

	//---------------------------------------------
	// 이동 시작
	//---------------------------------------------
	public void SkillFoward(bool IsFoward = true, bool Mirror = true)
	{
		// Reuses the Run clip at a fixed rate of 1, whatever speed MoveController uses for the
		// leap.
		if(m_MoveCtrl == null || m_AniCtrl == null)
			return;

		// 도약 속도
		m_MoveCtrl.SkillFoward(IsFoward, Mirror);
		m_AniCtrl.PlayAniClip(AnimationDefine.e_AniState.Run, 1.0f, 0.0f);
	}


	//---------------------------------------------
	// 이동 멈춤
	//---------------------------------------------
	public void MoveStop()
	{
		if(m_AniCtrl == null)
			return;

		// Only switches the animation to Idle with a 0.1 blend; MoveController is not called here.
		m_AniCtrl.PlayAniClip(AnimationDefine.e_AniState.Idle, 1.0f, 0.1f);
	}

	//---------------------------------------------
	// AI 상태 변경
	//---------------------------------------------
	public void SetAIState(AIDefine.e_AIState State)
	{
		// The old state is saved before the new one is stored, so the cases below can react to the
		// transition. States without a case, such as Damage or Death, are only recorded.
		if(m_AICtrl == null || m_AniCtrl == null)
			return;

		AIDefine.e_AIState OldState = m_AICtrl.CurState;
		m_AICtrl.CurState = State;
		switch(m_AICtrl.CurState)
		{
		case AIDefine.e_AIState.Run: // 달린다
			// If thisBaseCharInfo is null, the state still becomes Run but RunFoward returns
			// without moving.
			RunFoward();
			break;

		case AIDefine.e_AIState.Action: // 액션
			// Action goes to Idle only when coming from Run.
			if(OldState == AIDefine.e_AIState.Run)
				MoveStop();
			break;

		case AIDefine.e_AIState.None: // 기본 상태
			// None returns to Idle after running or guarding; other earlier states keep their
			// current clip.
			if(OldState == AIDefine.e_AIState.Run || OldState == AIDefine.e_AIState.GuardUpper || OldState == AIDefine.e_AIState.GuardLower)
				MoveStop();
			break;

		case AIDefine.e_AIState.GuardUpper: // 상단 방어
			// There is no old-state check, so re-entering a guard state replays the clip, sound
			// and effect.
			m_AniCtrl.PlayAniClip(AnimationDefine.e_AniState.GuardUpper, 1.0f, 0.1f); 
			Singleton<SoundManager>.Instance.GuardSound();
			Singleton<EffectManager>.Instance.PlayGuardEffect(thisTransform);
				break;
		case AIDefine.e_AIState.GuardLower: // 하단 방어
			m_AniCtrl.PlayAniClip(AnimationDefine.e_AniState.GuardLower, 1.0f, 0.1f); 
			Singleton<SoundManager>.Instance.GuardSound();
			Singleton<EffectManager>.Instance.PlayGuardEffect(thisTransform);
			break;

		case AIDefine.e_AIState.BattleWait: // 전투 준비중
			if(OldState == AIDefine.e_AIState.MonBackWalk)
				MoveStop();
			break;

		case AIDefine.e_AIState.Abnormal_KnockUpFront: // 넉업
		case AIDefine.e_AIState.Abnormal_KnockDownBack: // 넉다운
		case AIDefine.e_AIState.Abnormal_KnockBackBack: // 넉백
			// The three knock states share one knock animation on the object that was hit.
			thisAniCtrl.PlayKnock();
			break;

		case AIDefine.e_AIState.Action_KnockUp:
			// SetAbnormal_Knock sets these Action_Knock states on the target of the knocked
			// object, which starts that object's knock combo.
			thisSkillCtrl.KnockComboInit(ObjectDefine.e_KnockComboType.KnockUp);
			break;

		case AIDefine.e_AIState.Action_KnockDown:
			thisSkillCtrl.KnockComboInit(ObjectDefine.e_KnockComboType.KnockDown);
			break;

		case AIDefine.e_AIState.Action_KnockBack:
			thisSkillCtrl.KnockComboInit(ObjectDefine.e_KnockComboType.KnockBack);
			break;
		}
	}

	//---------------------------------------------
	// 현재 AI 상태 얻기
	//---------------------------------------------
	public AIDefine.e_AIState GetAIState()
	{
		// Reports None until the AI controller exists.
		if(m_AICtrl == null)
			return AIDefine.e_AIState.None;

		return m_AICtrl.CurState;
	}

	// DBInfo 값 셋팅
	public void SetDBInfo(DBDefine.CharacterInfo Info)
	{
		DBInfo = Info;
	}

	// StatDBIndex 가져오기
	public int GetStatDBIndex()
	{
		// DBInfo must be set first, since it is read without a check. Any prefix other than 11 or
		// 12 gives 1. For 110230501, the prefix is 11 and 110230501 / 10000 % 100 = 23. For
		// 120345678, the prefix is 12 and (120345678 / 100) * 100 = 120345600.
		int iIndex = 1;

		switch(DBInfo.iIndex / 10000000)
		{
		case 11:
			iIndex = (DBInfo.iIndex / 10000 % 100);
			break;

		case 12:
			iIndex = (DBInfo.iIndex / 100) * 100;
			break;
		}

		return iIndex;
		
	}

	// PassiveSkill 을 유저 캐릭터에 적용
	public void ApplayPassiveSkill()
	{
		// For each passive, its stats are applied, then the stack info is recomputed and the
		// attack info rebuilt, inside the loop. An empty dictionary recomputes nothing.
		if(thisStackInfo == null || thisBaseCharInfo == null)
			return;

		Dictionary<int, PassiveSkillDefine.PassiveSkill>.Enumerator enu = thisBaseCharInfo.PassiveSkill.GetEnumerator();
		while(enu.MoveNext())
		{
			KeyValuePair<int, PassiveSkillDefine.PassiveSkill> PairKey = enu.Current;
			PassiveSkillDefine.PassiveSkill passive = PairKey.Value;
			passive.ApplyPlayerStats(this);

			thisStackInfo.SetStackInfo(thisBaseCharInfo.Level, GetStatDBIndex(), thisBaseCharInfo, true);
			SetCharacterAttackInfo();
		}	
	}

	// 캐릭터 스텟 정보 셋팅
	public void SetBattleInfo(ObjectDefine.BaseCharacterInfo Info)
	{
		// Stores the info and then delegates to the level overload; a null Info throws at
		// Info.Level.
		thisBaseCharInfo = Info;

		if(thisStackInfo == null)
			thisStackInfo = new ObjectDefine.CharacterStackInfo(this);

		SetBattleInfo(Info.Level, thisBaseCharInfo);
	}

	// 배틀씬에 현재 체력 값 설정
	public void SetCurrentHp(long Hp)
	{
		// Does nothing before the stack info exists.
		if( this.thisStackInfo != null )
		{
			this.thisStackInfo.SetHp(Hp);
		}
	}

	// 캐릭터 스텟 정보 셋팅 (전투전 준비 단계)
	public void SetBattleInfo(int Level, ObjectDefine.BaseCharacterInfo CharInfo = null)
	{
		// This overload does not store CharInfo, so SetWeapon picks the weapon from whatever
		// thisBaseCharInfo already holds, falling back to DBInfo's default weapon.
		if(thisStackInfo == null)
			thisStackInfo = new ObjectDefine.CharacterStackInfo(this);

		thisStackInfo.SetStackInfo(Level, GetStatDBIndex(), CharInfo, true);
		SetCharacterAttackInfo();
		SetWeapon();
	}

	// 캐릭터 스텟 정보 재갱신
	public void UpdateBattleInfo()
	{
		// Passes false as the last flag, unlike SetBattleInfo, and depends on the stack info that
		// SetBattleInfo created alongside thisBaseCharInfo.
		if(thisBaseCharInfo != null)
		{
			thisStackInfo.SetStackInfo(thisBaseCharInfo.Level, GetStatDBIndex(), thisBaseCharInfo,false);
			SetCharacterAttackInfo();
		}
	}

	/// <summary>
	/// Each passive buff setter forwards its value with true to the stack info and then rebuilds
	/// the attack info; without base info nothing happens.
	/// </summary>
	public void SetPassiveAttackUp( float fAttackValue )
	{
		if( thisBaseCharInfo != null )
		{
			thisStackInfo.PassiveBuffAttackUp(true, thisBaseCharInfo, fAttackValue);
			SetCharacterAttackInfo();			
		}
	}

	public void SetPassiveBuffCritialUp( float fValue  )
	{
		if( thisBaseCharInfo != null )
		{
			thisStackInfo.PassiveBuffCritialUp(true, thisBaseCharInfo, fValue);
			SetCharacterAttackInfo();			
		}
	}

	public void SetPassiveBuffDoubleCritialUp( float fValue )
	{
		if( thisBaseCharInfo != null )
		{
			thisStackInfo.PassiveBuffDoubleCritialUp(true, thisBaseCharInfo, fValue);
			SetCharacterAttackInfo();			
		}
	}

	// 캐릭터 공격 정보 갱신
	void SetCharacterAttackInfo()
	{
		// Order rule: stats first, then attack info. The attack info is created once and then
		// reinitialised from the current critical, double critical, AtkUp and AtkDown values.
		if(thisStackInfo == null)
		{
			Debug.LogError("공격 정보를 초기화 하기 전에 스택정보를 먼저 초기화 하세요");
			return;
		}

		if( m_AttackInfo == null )
			m_AttackInfo = new ObjectDefine.CharacterAttackInfo( this );

		m_AttackInfo.Init( thisStackInfo.fCritical , thisStackInfo.fDoubleCritical , thisStackInfo.AtkUp , thisStackInfo.AtkDown );
	}

	public void InitCiriticalCount()
	{
		// Requires the attack info to have been built by one of the stat setters.
		m_AttackInfo.InitCriticalCount( thisStackInfo.fCritical , thisStackInfo.fDoubleCritical );
	}

	// 캐릭터 무기 셋팅
	void SetWeapon()
	{
		// Base info takes precedence and its slot 0 is treated as the weapon. Without base info,
		// DBInfo's default weapon is used, where 0 means no weapon.
		if(thisBaseCharInfo != null)
		{
			ItemDefine.Equip EquipWeapon = thisBaseCharInfo.EquipItem[ 0 ];
			if(EquipWeapon != null)
			{
				LoadWeapon(EquipWeapon.TableIndex, EquipWeapon.Grade);
			}
		}
		else if(DBInfo != null)
		{
			if(DBInfo.iDefaultWeapon == 0) return;

			// NPC, Monster 용 무기는 그냥 만들어 준다~
			LoadWeapon(DBInfo.iDefaultWeapon);
		}
	}

	// 무기 로딩
	void LoadWeapon(int WeaponIndex, int Grade = 1)
	{
		// Each hand loads only while that hand is empty and its prefab name is non-empty, so
		// loading a different weapon needs UnloadWeapon first, as ChangeWeapon does. An unknown
		// index loads nothing.
		DBDefine.CommonItemInfo itemInfo = Singleton<TableManager>.Instance.GetItemInfo(WeaponIndex);
		if(itemInfo == null)
			return;

		// 왼손
		if(m_objWeapon_L == null && itemInfo.s_PrefabL != string.Empty )
		{
			// 부모는 Socket
			Transform tabObjParent = m_SocketInfo.GetSocket(ObjectDefine.e_SocketType.Weapon_L);
			GameObject objAsset = Singleton<ResourceManager>.Instance.GetGameObject( ResourceDefine.e_PathType.Prefab_Weapon , itemInfo.s_PrefabL );
			if(objAsset != null)
			{
				// 인스턴싱
				m_objWeapon_L = MonoBehaviour.Instantiate(objAsset, tabObjParent) as GameObject;
				m_objWeapon_L.name = itemInfo.s_PrefabL;

				// Must run before WeaponMaterialChange, which builds the grade material name from
				// the prefix stored here. Grade 1 or below keeps the prefab's own material.
				FindWeaponMaterial(m_objWeapon_L, true);
				
				// Change Weapon Material
				if(Grade > 1)
					WeaponMaterialChange(true, Grade);
				
				Helper.SetShaderReset(m_objWeapon_L);

				// 트랜스폼 사이즈 조정 ( FBX 동일하게 모델링 되어 있으므로, 좌표 맞추기 및 사이즈 조정 필요 없음 )
				m_objWeapon_L.transform.localPosition = Vector3.zero;
				// Resetting the local transform puts the weapon exactly on its socket.
				m_objWeapon_L.transform.localRotation = Quaternion.identity;
				m_objWeapon_L.transform.localScale = Vector3.one;

				// Layer 설정
				Helper.SetObjectLayer(m_objWeapon_L, thisLayer);

				// Shadow 설정
				Helper.SetOffShadowSetting(m_objWeapon_L, true, false);
			}
		}

		// 오른손
        if (m_objWeapon_R == null && itemInfo.s_PrefabR != string.Empty)
		{
			// 부모는 Socket
			Transform tabObjParent = m_SocketInfo.GetSocket(ObjectDefine.e_SocketType.Weapon_R);
			GameObject objAsset = Singleton<ResourceManager>.Instance.GetGameObject( ResourceDefine.e_PathType.Prefab_Weapon , itemInfo.s_PrefabR );
			if(objAsset != null)
			{
				// 인스턴싱
				m_objWeapon_R = MonoBehaviour.Instantiate(objAsset, tabObjParent) as GameObject;
				m_objWeapon_R.name = itemInfo.s_PrefabR;

				FindWeaponMaterial(m_objWeapon_R, false);

				// Change Weapon Material
				if(Grade > 1)
					WeaponMaterialChange(false, Grade);
					
				Helper.SetShaderReset(m_objWeapon_R);

				// 트랜스폼 사이즈 조정 ( FBX 동일하게 모델링 되어 있으므로, 좌표 맞추기 및 사이즈 조정 필요 없음 )
				m_objWeapon_R.transform.localPosition = Vector3.zero;
				m_objWeapon_R.transform.localRotation = Quaternion.identity;
				m_objWeapon_R.transform.localScale = Vector3.one;

				// Layer 설정
				Helper.SetObjectLayer(m_objWeapon_R, thisLayer);

				// Shadow 설정
				Helper.SetOffShadowSetting(m_objWeapon_R, true, false);
			}
		}
	}

    /// <summary>
    /// Regrades weapons that are already loaded; grades of 1 or below are ignored, so this cannot
    /// return a weapon to its base material.
    /// </summary>
    public void WeaponMaterialChange(int Grade)
    {
        if (Grade <= 1) return;

        if (m_objWeapon_L != null) WeaponMaterialChange(true, Grade);
        if (m_objWeapon_R != null) WeaponMaterialChange(false, Grade);
    }

	// 무기 원본 DefName 찾기
	void FindWeaponMaterial(GameObject WeaponObj, bool IsLeft)
	{
		MeshRenderer renderer = WeaponObj.GetComponent<MeshRenderer>();
		if (renderer != null)
		{
			Material mat = renderer.materials[0];
			if(mat != null)
			{
				string strMatName = mat.name;
				// Unity names runtime material copies with a suffix after a space, so "Sword_A
				// (Instance)" gives the prefix "Sword_A".
				string[] strSplit = strMatName.Split(' ');

				if(IsLeft)
					m_strWeapon_L_MatDefName = strSplit[0];
				else
					m_strWeapon_R_MatDefName = strSplit[0];

				return;
			}
		}

		if(IsLeft)
			m_strWeapon_L_MatDefName = string.Empty;
		else
			m_strWeapon_R_MatDefName = string.Empty;
	}

	// 무기 재질 변경
	void WeaponMaterialChange(bool IsLeftWeapon, int Grade)
	{
		if(Grade <= 1) return;

		GameObject objWeapon = IsLeftWeapon ? m_objWeapon_L : m_objWeapon_R;
		MeshRenderer renderer = objWeapon.GetComponent<MeshRenderer>();
		if (renderer != null)
		{
			Material mat = renderer.materials[0];
			if(mat != null)
			{
				// With the prefix "Sword_A" and grade 3, the name is "Sword_A_3", looked up under
				// the weapon material path. A missing asset leaves the current material in place.
				string strMatName = Helper.GetAppendString("{0}_{1}", 
                    IsLeftWeapon ? m_strWeapon_L_MatDefName : m_strWeapon_R_MatDefName, 
                    Grade.ToString());
					
				Material matAsset = Singleton<ResourceManager>.Instance.GetMaterial(ResourceDefine.e_PathType.Material_Weapon, strMatName );
				if(matAsset == null)
					return;

				// Renderer.materials returns a copy of the array, so the copy is edited and
				// assigned back.
				Material[] renMats = renderer.materials;
				renMats[0] = matAsset;
				renderer.materials = renMats;
			}
		}
	}

	// 무기 보임 상태 변경
	public void SetIsWeaponVisible(bool IsVisible)
	{
		// Only toggles active state; the weapons stay loaded.
		if(m_objWeapon_L != null) m_objWeapon_L.SetActive(IsVisible);
		if(m_objWeapon_R != null) m_objWeapon_R.SetActive(IsVisible);
	}

	// 무기 Unload
	public void UnloadWeapon()
	{
		// Uses deferred Destroy, unlike Release, but clears the fields at once, so ChangeWeapon
		// can load the new weapon in the same frame.
		if(m_objWeapon_L != null)					{ Destroy(m_objWeapon_L); m_objWeapon_L = null; }
		if(m_objWeapon_R != null)					{ Destroy(m_objWeapon_R); m_objWeapon_R = null; }
	}

	// 무기 교체
	public void ChangeWeapon(int WeaponIndex, int Grade)
	{
		// 기존 무기 제거
		UnloadWeapon();

		// 새로운 무기 장착
		LoadWeapon(WeaponIndex, Grade);
	}


	//---------------------------------------------
	// 스피드 설정
	//---------------------------------------------
	public void SetSpeed()
	{
		// SkillSpeed takes the DB walk speed; both values are overwritten on each call.
		if(m_MoveCtrl == null || DBInfo == null) return;

		m_MoveCtrl.SkillSpeed = DBInfo.fWalkSpeed;
		m_MoveCtrl.RunSpeed = DBInfo.fRunSpeed;
	}

	//---------------------------------------------
	// 데미지 받기
	//---------------------------------------------
	public virtual void Damage(long Damage, int CriType, bool IsGuardDamage = false)
	{
		// Hits are ignored once the AI state is Death.
		if(GetAIState() == AIDefine.e_AIState.Death)
			return;
		
		////////////////////////////
		// 히트 쉐이딩
		////////////////////////////
		if(m_HitRenderer != null)
			m_HitRenderer.PlayHitShader();

		// 스택 정보 갱신
		thisStackInfo.SetDamage(Damage, CriType, IsGuardDamage);
		// IsDead is read right after SetDamage, so the death branch runs only if IsDead is already
		// true at this point.
		if(IsDead)
		{
			// 몬스터가 죽는 경우 종류 하고 있던 Object 꺼준다...
			if(!IsPlayer)
			{
				// A non-player's death clears the tab effect.
				Singleton<EffectManager>.Instance.DestoryTabEffect();
			}
			// 기절 효과
			SetAbnormal_Stun(false);	

			// The BattleScene coroutine runs on this object with the current TargetObject, so
			// Release's StopAllCoroutines halts it.
			StartCoroutine(Singleton<BattleScene>.Instance.Coroutine_LastHit( TargetObject ));	// 죽는 장면 연출	
		}
		else if(IsAbnormal_Knock)
		{
			//////////////////////////////////
			// 넉업류의 대타격 받는중에는 카메라 쉐이크
			//////////////////////////////////
			Singleton<CameraManager>.Instance.SetHitCameraShake(DBDefine.e_MovePowerType.Middle, 0.3f);

			// A knocked target in the air also plays the airborne hit reaction, on top of the
			// camera shake.
			if(IsAbnormal_Airing)
			{
				thisAniCtrl.SetAiringHit();
			}
		}
	}

	// 기절 세팅
	public void SetAbnormal_Stun(bool IsStun, bool IsBuff = false)
	{
		// A request for the current stun state does nothing.
		if(IsAbnormal_Stun == IsStun)
			return;

		// An enemy entering stun fires the combat event before the knock check, so it fires even
		// while knocked.
		if(!IsPlayer && IsStun)
		{
			Singleton<BattleScene>.Instance.CombatEvent();
		}

		// A stun request while knocked takes the clearing branch below.
		if(IsStun && !IsAbnormal_Knock)
		{
			AIDefine.e_AIState AIState = GetAIState();
			if(AIState == AIDefine.e_AIState.GuardUpper ||
				AIState == AIDefine.e_AIState.GuardLower)
			{
				// A guard is broken by moving to Damage, which SetAIState only records.
				SetAIState(AIDefine.e_AIState.Damage);
			}
			thisAniCtrl.PlayStun();
			Singleton<EffectManager>.Instance.PlayStunEffect(this);
			IsAbnormal_Stun = true;
		}
		else
		{
			// For a non-player, clearing is skipped while the Stun buff is active, unless IsBuff
			// is true. Damage clears with false, so a dying enemy under that buff keeps its stun.
			if(!IsBuff)
			{
				if(!IsPlayer)
				{
					if(Singleton<MyBuffInfo>.Instance.GetIsBuff(DBDefine.e_BuffKind.Stun))
					{
						return;
					}
				}
			}

			Singleton<EffectManager>.Instance.DestoryStunEffect();
			IsAbnormal_Stun = false;
		}
	}

	// 넉 상태 세팅
	public void SetAbnormal_Knock(bool IsKnock, DBDefine.e_AttackPosType PosType = DBDefine.e_AttackPosType.All)
	{
		// A repeated knock is ignored, but clearing always runs.
		if(IsAbnormal_Knock && IsKnock) return; // 이미 넉 상태 (중복불가)
		
		// 넉 상태 설정
		IsAbnormal_Knock = IsKnock;
		
		// 넉 상태에 따른 처리
		if(IsAbnormal_Knock)
		{
			// High or All gives knock-up, Middle gives knock-back and Low gives knock-down; each
			// also puts the matching Action state on TargetObject, which must be non-null here.
			// Any other position sets the flag without a state.
			if(PosType == DBDefine.e_AttackPosType.High || PosType == DBDefine.e_AttackPosType.All)
			{ // 넉업
				SetAIState(AIDefine.e_AIState.Abnormal_KnockUpFront);

				TargetObject.SetAIState(AIDefine.e_AIState.Action_KnockUp);
			}
			else if(PosType == DBDefine.e_AttackPosType.Middle)
			{ // 넉백
				SetAIState(AIDefine.e_AIState.Abnormal_KnockBackBack);

				TargetObject.SetAIState(AIDefine.e_AIState.Action_KnockBack);
			}
			else if(PosType == DBDefine.e_AttackPosType.Low)
			{ // 넉다운
				SetAIState(AIDefine.e_AIState.Abnormal_KnockDownBack);

				TargetObject.SetAIState(AIDefine.e_AIState.Action_KnockDown);
			}
		}
		else
		{
			SetAIState(AIDefine.e_AIState.None);
		}

		// Runs on both setting and clearing.
		thisStackInfo.SetMaxStun();
	}

	// 데미지 시퀀스
	public void DamageSequence(string strAniName)
	{
		if(IsDead)		return;
		
		if(thisAniCtrl != null)
		{
			if(thisAniCtrl.CurrentAniInfo != null && thisAniCtrl.CurrentAniInfo.m_State == AnimationDefine.e_AniState.Hit)
			{
				// If Hit is already playing, the coroutine passes through Idle for one frame so
				// the same clip restarts instead of continuing.
				StartCoroutine( Coroutine_ReDamageSequence(strAniName) );
				return;
			}

			thisAniCtrl.PlayAniClip(strAniName, 1.0f, 0.0f);
		}
	}
	// 데미지 시퀀스
	IEnumerator Coroutine_ReDamageSequence(string strAniName)
	{
		// Idle with no blend, then one frame's wait before the requested clip.
		thisAniCtrl.PlayAniClip(AnimationDefine.e_AniState.Idle, 1.0f, 0.0f);

		yield return null;

		thisAniCtrl.PlayAniClip(strAniName, 1.0f, 0.0f);
	}


	//---------------------------------------------
	// Add Force
	//---------------------------------------------
	public void AddForce(Vector3 vecForce, ForceMode Mode = ForceMode.Force)
	{
		// Does nothing before Init has found or added the Rigidbody.
		if(m_RigidBody != null)
		{	
			m_RigidBody.AddForce(vecForce, Mode);
		}
	}



	//---------------------------------------------
	// 죽는 시퀀스
	//---------------------------------------------
	public IEnumerator Coroutine_Death(string strDeathName)
	{
		// Hit shading is released, the DB death sound plays (DBInfo must be set) and the animation
		// coroutines are stopped before the death clip.
		if(m_HitRenderer != null) m_HitRenderer.Release();
		Singleton<SoundManager>.Instance.CommonSound(DBInfo.strDeathSoundName);

		// 진행 중인 애니메이션 코루틴 중지
		m_AniCtrl.StopAllCoroutines();

		// Non-players play the named clip and wait its returned length, then run a 1-second death
		// shader and wait again; players go straight to Death.
		if(m_ObjectType != ObjectDefine.e_ObjectType.Player)
		{ // 플레이어 외에는 자기 고유의 DeathAni로 죽는다
			float fAniTime =  m_AniCtrl.PlayAniClip(strDeathName, 1.0f, 0.0f);
			yield return new WaitForSeconds(fAniTime);

			//////////////////////////////////
			// Render Shader
			//////////////////////////////////
			float fChangeTime = 1.0f;
			SetDeathRender(fChangeTime);
			yield return new WaitForSeconds(fChangeTime);
		}

		// The Death state makes later Damage calls return early.
		SetAIState(AIDefine.e_AIState.Death);
	}

	// SetDeathRender
	public void SetDeathRender(float fTime)
	{
		// fTime becomes the death renderer's total shader time.
		if(thisTransform == null)
			return;

        if(m_DeathRenderer != null)
        {
            m_DeathRenderer.TotalTime = fTime;
            m_DeathRenderer.ChangeShader(true);
        }

		Transform tabSocket = m_SocketInfo.GetSocket(ObjectDefine.e_SocketType.Center);
		// The effect spawns at the Center socket, or at the object's own position when that socket
		// is missing.
		Singleton<EffectManager>.Instance.PlayEffect("Eff_M01_Dea_01", (tabSocket != null) ? tabSocket.position : thisTransform.position, Vector3.zero, Vector3.one);
	}

	// ResetDeathRender
	public void ResetDeathRender()
	{
        if(m_DeathRenderer != null)
            m_DeathRenderer.ChangeShader(false);
	}

	//---------------------------------------------
	// 머터리얼 교체
	//---------------------------------------------
	void ChangeMaterial(ResourceDefine.e_MaterialType ChangeType, string ChangeMatName, int Grade = 1)
	{
		// Each swap reinitialises the renderers, so the public ChangeMaterial can rebuild them up
		// to three times.
		if(m_MatChangeCtrl == null)
			return;

		// 머터리얼 변경
		m_MatChangeCtrl.SetChangeMaterial(ChangeType, ChangeMatName, Grade);

		// DeathRender 및 HitRender 는 체인지된 머티리얼로 다시 생성
		InitRenderer();
	}

	//---------------------------------------------
	// 머터리얼 교체 ( ChangeMaterial 을 다시 생성시켜서 Render 와 Material 을 맞춘다... )
	//---------------------------------------------
	public void ChangeMaterial()
	{
		// Only non-empty names are swapped.
		if(DBInfo == null)		return;

		// body, hair, cloth 중 바뀌지 않는 캐릭터도 있으니, 이름이 있는 것만 교체
		string strMatName;

		// 몸통
		strMatName = DBInfo.strBodyMaterialName;
		if(strMatName != string.Empty)
			ChangeMaterial(ResourceDefine.e_MaterialType.Body, strMatName);

		// 머리
		strMatName = DBInfo.strHairMaterialName;
		if(strMatName != string.Empty)
			ChangeMaterial(ResourceDefine.e_MaterialType.Hair, strMatName);

		// 겉옷 (최종 장착 Grade 반영)
		strMatName = DBInfo.strClothMaterialName;
		// Cloth uses the equipped cloth grade when base info exists, otherwise grade 1.
		if(DBInfo.strClothMaterialName != string.Empty)
		{
			if(thisBaseCharInfo == null)
			{
				ChangeMaterial(ResourceDefine.e_MaterialType.Cloth, strMatName);
			}
			else
			{
				int iEquipGrade = thisBaseCharInfo.EquipClothGrade();
				ChangeMaterial(ResourceDefine.e_MaterialType.Cloth, strMatName, iEquipGrade);
			}
		}
	}

	//---------------------------------------------
	// 크기 설정
	//---------------------------------------------
	public void SetScale()
	{
		if(DBInfo == null)		return;

		// Uniform scale from the single DB value.
		thisTransform.localScale = new Vector3(DBInfo.fObjectScale, DBInfo.fObjectScale, DBInfo.fObjectScale);
	}

	public void SetTargetObject(BattleObject Target)
	{
		// A null target clears TargetObject only; TargetTransform and DamageBalance keep their
		// previous values.
		TargetObject = Target;
		if(Target != null)
		{
			TargetTransform = Target.transform; // 최초 Transform 정보를 가져와 데이터에 정보를 매번 호출 방지
			// Both stack infos must exist. A target at level 12 against this object at level 10
			// gives a gap of 2, which is passed to the balance table.
			int iLevelCal = TargetObject.thisStackInfo.Level - thisStackInfo.Level;
			DamageBalance = Singleton<TableManager>.Instance.GetDamageBalance(iLevelCal);
		}
	}

	// 대타격 기회인지
	public bool IsCounter()
	{
		// True only while guarding and neither knocked nor stunned.
		if(!IsAbnormal_Knock && !IsAbnormal_Stun)
		{
			if(GetAIState() == AIDefine.e_AIState.GuardUpper ||
				GetAIState() == AIDefine.e_AIState.GuardLower)
			{
				return true;
			}
		}
		return false;
	}

	// 업데이트
	void Update()
	{
		//////////////////////////////////
		// Y 값 보정
        AIDefine.e_AIState currState = thisAICtrl.CurState;
        // Height correction runs only after the game starts and outside BattleWait. The thisAICtrl
        // getter creates the AI controller if it is missing.
        if ( currState != AIDefine.e_AIState.BattleWait && GameManager.IsGameStart )
		{
			if(TargetObject != null && !TargetObject.IsDead )
			{
				// 아래 쪽으로 내려가면 위로 올린다 
				if( thisTransform.position.y < TargetObject.transform.position.y - 2.0f )
				{
					// With the target at y 0, this object at y -2.5 is snapped to 0, while at y
					// -1.5 it is left alone.
					thisTransform.position = new Vector3( thisTransform.localPosition.x , TargetObject.transform.position.y , thisTransform.position.z );
				}
			}
			else
			{
				// 아래 쪽으로 내려가면 위로 올린다 
				if( thisTransform.position.y < 0.0f )
				{
					// Without a live target, y is floored at 0.
					thisTransform.position = new Vector3( thisTransform.position.x , 0.0f, thisTransform.position.z );
				}
			}
		}

		// 벽이 활성화되어 있을 경우 좌우 Contraint 거리가 벽과 가깝다면 컨트롤 되도록
		if ( Singleton<SceneLoadingManager>.Instance.CurrentSceneType == GameDefine.e_SceneType.Battle_HardCore || 
			 Singleton<SceneLoadingManager>.Instance.CurrentSceneType == GameDefine.e_SceneType.Battle )
		{
			// Wall clamping applies only in the Battle and Battle_HardCore scenes.
			BattleMap battleMap = Singleton<BattleScene>.Instance.thisBattleMap;

			// The clamp is skipped before game start, with the wall off, and during BattleWait or
			// Run.
			if( GameManager.IsGameStart && 
				battleMap != null && 
				battleMap.GetIsWallOn() && 
				thisAICtrl.CurState != AIDefine.e_AIState.BattleWait &&
				thisAICtrl.CurState != AIDefine.e_AIState.Run )
			{
				// 왼쪽 벽을 침범했는지 계산
				float fLeft_WallCheckPos = 0.0f;
				bool  bUpdateLeftWall = battleMap.GetCurrentWallRealPos(false, out fLeft_WallCheckPos);

				if( bUpdateLeftWall )
				{
					// The margin is twice the radius: with a radius of 0.5 and the left wall at
					// -10, x must be at least -9, so x = -9.5 is moved to -9. A false return from
					// the wall query skips that side.
					if( thisTransform.position.x - thisRadius*2 < fLeft_WallCheckPos )
					{
						thisTransform.position = new Vector3( fLeft_WallCheckPos + thisRadius*2, thisTransform.position.y, thisTransform.position.z );
					}
				}

				// 오른쪽 벽을 침범했는지 계산
				float fRight_WallCheckPos = 0.0f;
				bool  updateRightWall = battleMap.GetCurrentWallRealPos(true, out fRight_WallCheckPos);

				if( updateRightWall )
				{
					// Mirror of the left check: with the right wall at 10 and a radius of 0.5, x
					// above 9 is pulled back to 9.
					if( thisTransform.position.x+thisRadius*2 > fRight_WallCheckPos )
					{
						thisTransform.position = new Vector3( fRight_WallCheckPos - thisRadius*2, thisTransform.position.y, thisTransform.position.z );
					}
				}
			}
		}

		// 시간에 따른 스텍 정보 갱신하라는 명령
		thisStackInfo.UpdateStats();
	}
}
