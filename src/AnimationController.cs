/*
 * Wraps a Unity Animator so a game object can play clips by name or by state enum, with extra
 * rules for battle objects. Init must run first: it indexes the runtime controller's clips by
 * lowercased name, maps each state to a clip name, caches parameter types and then plays Idle. The
 * state-based PlayAniClip resolves a clip name and forwards it to the string overload. That
 * overload sets speed and root motion, cross-fades, records CurrentAniInfo and, for Hit, schedules
 * a return to Idle through a tracked coroutine. The knock methods chain coroutines from air hit to
 * fall, down, rising and Idle, and most steps stop if the owning BattleObject is dead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;



public class AnimationController : MonoBehaviour
{
    /// <summary>
    /// Animator on the same object. When it is missing, most play methods return 0 and do nothing.
    /// </summary>
    private Animator m_Animator;

    private GameObject thisGameObject;
    /// <summary>
    /// When present, its IsDead flag filters which clips may play and stops the knock chains;
    /// PlayKnock and the knock coroutines read it without a null check.
    /// </summary>
    private BattleObject thisBattleObject;

    /// <summary>
    /// Keyed by lowercased clip name, and every lookup lowercases its query, so "Act_Idle" and
    /// "act_idle" find the same entry.
    /// </summary>
    private Dictionary<string, AnimationDefine.AniClipInfo> m_dicAnimation = new Dictionary<string, AnimationDefine.AniClipInfo>();
    /// <summary>
    /// Each state maps to the lowercased name of the first clip that reported it. Later clips with
    /// the same state are still indexed by name but are not added here.
    /// </summary>
    private Dictionary<AnimationDefine.e_AniState, string> m_dicAniState = new Dictionary<AnimationDefine.e_AniState, string>();
    /// <summary>
    /// Caches each parameter's type so SetParameter can pick the matching setter and skip names the
    /// controller lacks.
    /// </summary>
    private Dictionary<string, AnimatorControllerParameterType> m_dicAniParameter = new Dictionary<string, AnimatorControllerParameterType>();

    /// <summary>
    /// Set by the string and simple play overloads; the down and rising coroutines read its state
    /// to choose front or back variants.
    /// </summary>
    public AnimationDefine.AniClipInfo CurrentAniInfo { get; private set; }


    public bool GetIsAnimation(string ClipName)
    {
        return m_dicAnimation.ContainsKey(ClipName.ToLower());
    }


    /// <summary>
    /// Releases each clip info before clearing, so Init can rebuild from scratch. thisBattleObject
    /// is not cleared here; Init overwrites it.
    /// </summary>
    public void Release()
    {
        m_dicAniState.Clear();

        foreach (AnimationDefine.AniClipInfo Info in m_dicAnimation.Values)
            Info.Release();

        m_dicAnimation.Clear();

        m_dicAniParameter.Clear();

        thisGameObject = null;
        m_Animator = null;
    }


    public void Init(bool IsAddEvent = true)
    {
        // Running Release first lets Init be called again without duplicate-key exceptions from
        // Add.
        Release();

        thisGameObject = this.gameObject;
        m_Animator = thisGameObject.GetComponent<Animator>();

        // 2020. 09. 08 공격 중일 때 act_hit 상태 예외처리
        thisBattleObject = thisGameObject.GetComponent<BattleObject>();


        if (m_Animator != null)
        {
            // The controller can list the same clip more than once, and the name check below keeps
            // only the first entry.
            foreach (AnimationClip Clip in m_Animator.runtimeAnimatorController.animationClips)
            {
                string ClipName = Clip.name.ToLower();

                if (GetIsAnimation(ClipName) == false)
                {
                    AnimationDefine.AniClipInfo Info = new AnimationDefine.AniClipInfo(Clip, IsAddEvent);
                    m_dicAnimation.Add(ClipName, Info);

                    // clip 동일하게 사용하는 경우 있음 ex) 얼음 다 녹으면 대기모션으로 빠지기 - act_idle, act_iceidle
                    if (Info.m_State > AnimationDefine.e_AniState.None && Info.m_State < AnimationDefine.e_AniState.Max)
                    {
                        // The first clip found wins the state; without this check Add would throw
                        // on the duplicate key.
                        if (m_dicAniState.ContainsKey(Info.m_State) == false)
                            m_dicAniState.Add(Info.m_State, Info.m_Clip.name.ToLower());
                    }
                }
            }


            foreach (AnimatorControllerParameter Parameter in m_Animator.parameters)
            {
                if (m_dicAniParameter.ContainsKey(Parameter.name) == false)
                    m_dicAniParameter.Add(Parameter.name, Parameter.type);
            }

            // Root motion starts off, and each later state-based play switches it per state.
            SetIsRootMotion(false);
        }
        else
        {
            Debug.LogErrorFormat("[{0}] 오브젝트의 Animation Controller 를 찾을 수 없습니다", thisGameObject.name);
        }


        // Both calls return early without an Animator, so Init still finishes after logging the
        // error.
        SetMirror(false);
        PlayAniClip(AnimationDefine.e_AniState.Idle);
    }

    /// <summary>
    /// Waits for the given clip length, then fades into Idle over 0.1 s.
    /// </summary>
    IEnumerator Coroutine_Idle(float fPrevAniTime)
    {
        yield return new WaitForSeconds(fPrevAniTime);

        PlayAniClip(AnimationDefine.e_AniState.Idle, 1.0f, 0.1f);
    }


    /// <summary>
    /// Tracks only the Hit-to-Idle coroutine, so it can be stopped on its own without touching the
    /// knock chains.
    /// </summary>
    Coroutine m_Coroutine_Idle = null;
    public void Cancel_CoroutineIdle()
    {
        if (m_Coroutine_Idle != null)
        {
            StopCoroutine(m_Coroutine_Idle);
            m_Coroutine_Idle = null;
        }
    }



    /// <summary>
    /// Returns the clip length in seconds, not scaled by AniSpeed, so callers can wait for it.
    /// Returns 0 when nothing plays.
    /// </summary>
    public float PlayAniClip(string ClipName, float AniSpeed = 1.0f, float fFadeTime = 0.0f)
    {
        // 2020. 09. 08 BattleObject 공격 중일 때 act_hit MOTION 예외처리
        if (thisBattleObject != null)
        {
            if (thisBattleObject.IsDead)
            {
                string targetMotion = ClipName.ToLower();
                // Only the text before the first underscore is checked. For example, "Death_01"
                // gives "death" and plays, while "act_hit" gives "act" and is refused for a dead
                // object.
                string[] Split_Action = targetMotion.Split('_');

                if ((Split_Action[0] != "death") && (Split_Action[0] != "lose") && (Split_Action[0] != "loseloop") && (Split_Action[0] != "spawn"))
                    return 0;
            }
        }


        // 2020. 08. 26 BattleObject 망가진 상태에서 lobby에서 증분된 AnimationClip에서 로그남겨서 확인이 어려워짐(잠시 보류)
        // Battle과 Lobby Scene 공유하는 Female Resources를 복사할 때 FemaleAnimationController 참조 에러가 나서 막음.
        if (m_Animator == null)
            return 0;

        AnimationDefine.AniClipInfo AniClip = null;
        if (m_dicAnimation.TryGetValue(ClipName.ToLower(), out AniClip) == false)
        {
            Debug.LogErrorFormat("[{0}] 해당 오브젝트에서 '{1}' 애니메이션 클립을 찾을 수 없습니다", thisGameObject.name, ClipName);
            return 0.0f;
        }


        // The speed set here stays on the Animator for later clips until something changes it.
        SetAniSpeed(AniSpeed);
        SetIsRootMotion(AniClip.m_State);

        // CrossFade uses the clip's own name, not the lowercased key, so the Animator state must
        // be named after the clip.
        m_Animator.CrossFade(AniClip.m_Clip.name, fFadeTime);

        CurrentAniInfo = AniClip;



        // These states stop any pending Idle return so it cannot override them.
        if (CurrentAniInfo.m_State == AnimationDefine.e_AniState.Death || CurrentAniInfo.m_State == AnimationDefine.e_AniState.Win0 || CurrentAniInfo.m_State == AnimationDefine.e_AniState.Win1 || CurrentAniInfo.m_State == AnimationDefine.e_AniState.Win2 ||
            CurrentAniInfo.m_State == AnimationDefine.e_AniState.Lose0 || CurrentAniInfo.m_State == AnimationDefine.e_AniState.Lose1 || CurrentAniInfo.m_State == AnimationDefine.e_AniState.Lose2 || CurrentAniInfo.m_State == AnimationDefine.e_AniState.Hit
            )
            Cancel_CoroutineIdle();

        // 패턴-히트 일때 액션이 끝나면 딜레이 후 IDLE로 돌아가도록 변경
        if (CurrentAniInfo.m_State == AnimationDefine.e_AniState.Hit)
        {
            // Any earlier Idle return was cancelled just above, so a second Hit restarts the
            // timer. For example, a 0.5 s hit clip returns to Idle about 0.5 s later with a 0.1 s
            // fade.
            m_Coroutine_Idle = StartCoroutine(Coroutine_Idle(AniClip.m_Clip.length));
        }

        return AniClip.m_Clip.length;
    }


    /// <summary>
    /// Works like the string PlayAniClip, but with no death filter, a fixed speed of 1, no fade,
    /// root motion off and no Idle scheduling.
    /// </summary>
    public float PlaySimpleAniClip(string ClipName)
    {
        if (m_Animator == null)
            return 0.0f;

        AnimationDefine.AniClipInfo AniClip = null;
        if (m_dicAnimation.TryGetValue(ClipName.ToLower(), out AniClip) == false)
        {
            Debug.LogErrorFormat("[{0}] 해당 오브젝트에서 '{1}' 애니메이션 클립을 찾을 수 없습니다", thisGameObject.name, ClipName);
            return 0.0f;
        }

        m_Animator.speed = 1.0f;
        m_Animator.applyRootMotion = false;

        m_Animator.CrossFade(AniClip.m_Clip.name, 0.0f);
        CurrentAniInfo = AniClip;

        if (CurrentAniInfo.m_State == AnimationDefine.e_AniState.Death || CurrentAniInfo.m_State == AnimationDefine.e_AniState.Win0 || CurrentAniInfo.m_State == AnimationDefine.e_AniState.Win1 || CurrentAniInfo.m_State == AnimationDefine.e_AniState.Win2 ||
            CurrentAniInfo.m_State == AnimationDefine.e_AniState.Lose0 || CurrentAniInfo.m_State == AnimationDefine.e_AniState.Lose1 || CurrentAniInfo.m_State == AnimationDefine.e_AniState.Lose2 || CurrentAniInfo.m_State == AnimationDefine.e_AniState.Hit
            )
            Cancel_CoroutineIdle();

        return AniClip.m_Clip.length;
    }


    /// <summary>
    /// States outside the open range None..Max return 0 at once; any other state is resolved
    /// through the state map and forwarded.
    /// </summary>
    public float PlayAniClip(AnimationDefine.e_AniState AniState, float AniSpeed = 1.0f, float fFadeTime = 0.0f)
    {        
        if (m_Animator == null)
            return 0.0f;

        if (AniState <= AnimationDefine.e_AniState.None || AniState >= AnimationDefine.e_AniState.Max)
            return 0.0f;

        string ClipName = string.Empty;
        if (m_dicAniState.TryGetValue(AniState, out ClipName) == false)
        {
            Debug.LogErrorFormat("[{0}] 해당 오브젝트에서 '{1}' state 애니메이션 클립을 찾을 수 없습니다", thisGameObject.name, AniState.ToString());
            return 0.0f;
        }

        return PlayAniClip(ClipName, AniSpeed, fFadeTime);
    }


    /// <summary>
    /// True only when Init found a clip for that state.
    /// </summary>
    public bool IsFindAniState(AnimationDefine.e_AniState State)
    {
        return m_dicAniState.ContainsKey(State);
    }


    /// <summary>
    /// Plays by clip name through Play with no fade and no lookup, and leaves CurrentAniInfo and
    /// root motion unchanged.
    /// </summary>
    public void PlayAniClip(AnimationClip Clip, float AniSpeed = 1.0f)
    {
        if (m_Animator == null)
            return;

        SetAniSpeed(AniSpeed);
        m_Animator.Play(Clip.name);
    }


    // 애니메이션 상태에 따라 root motion 적용 여부를 true / false로 판단하여 설정하는 로직
    private void SetIsRootMotion(AnimationDefine.e_AniState AniState)
    {
        // 2020. 09. 03 Trigger Motion에 따라 각 Object에 roomotion을 실시간 ON / OFF 적용하는 로직에 수정함.
        if (AniState == AnimationDefine.e_AniState.Idle ||
            AniState == AnimationDefine.e_AniState.Walk ||
            AniState == AnimationDefine.e_AniState.Walk_Back ||
            AniState == AnimationDefine.e_AniState.Run ||
            AniState == AnimationDefine.e_AniState.Abnormal_Stun ||
            AniState == AnimationDefine.e_AniState.Defence ||
            AniState == AnimationDefine.e_AniState.Abnormal_KnockUpHit ||
            AniState == AnimationDefine.e_AniState.Abnormal_KnockFallStrong ||

            //KnockedDown
            AniState == AnimationDefine.e_AniState.Hit ||
            AniState == AnimationDefine.e_AniState.Down_Front ||
            AniState == AnimationDefine.e_AniState.Down_Back ||

            //2020. 05. 18 BattleObject이 Death 상태에서 RootMotion 발동하는 문제 수정
            AniState == AnimationDefine.e_AniState.Death

            )
        {
            // For the listed states, clip motion does not move the transform; every other state
            // lets the clip's root motion drive it.
            m_Animator.applyRootMotion = false;
        }
        else
        {
            m_Animator.applyRootMotion = true;
        }
    }

    public void SetIsRootMotion(bool IsRootMotion)
    {
        // This value holds until the next state-based PlayAniClip recomputes it.
        m_Animator.applyRootMotion = IsRootMotion;
    }

    /// <summary>
    /// 애니메이터의 정지 혹은 정상 상태를 몇 배만큼 증식할 지를 정해줍니다.
    /// <br>0 : 정지, 1 : 정상</br>
    /// </summary>
    public void SetAniSpeed(float fSpeed)
    {
        if (m_Animator != null)
        {
            m_Animator.speed = fSpeed;
        }
    }
    /// <summary>
    /// 애니메이터의 정지 혹은 정상 상태를 몇 배만큼 증식할 지를 받아오는 코드입니다.
    /// <br>0 : 정지, 1 : 정상</br>
    /// </summary>
    public float GetAniSpeed()
    {
        return m_Animator.speed;
    }


    /// <summary>
    /// Multiplies the current speed. For example, speed 2 scaled by 0.5 becomes 1, and a scale of 0
    /// freezes the Animator until SetAniSpeed is called.
    /// </summary>
    public void ScaleAniSpeed(float fScale)
    {
        if (m_Animator != null)
        {
            m_Animator.speed *= fScale;
        }
    }


    /// <summary>
    /// Unknown parameter names are ignored. Value is converted with System.Convert to the
    /// parameter's type; for a Trigger, Value is ignored and the trigger fires.
    /// </summary>
    public void SetParameter<T>(string ParamName, T Value)
    {
        if (m_Animator == null)
            return;

        AnimatorControllerParameterType type;
        if (m_dicAniParameter.TryGetValue(ParamName, out type))
        {
            switch (type)
            {
                case AnimatorControllerParameterType.Bool:
                    m_Animator.SetBool(ParamName, System.Convert.ToBoolean(Value));
                    break;

                case AnimatorControllerParameterType.Float:
                    // Converting through double lets int, float or double arguments all set a
                    // float parameter.
                    m_Animator.SetFloat(ParamName, (float)System.Convert.ToDouble(Value));
                    break;

                case AnimatorControllerParameterType.Int:
                    m_Animator.SetInteger(ParamName, System.Convert.ToInt32(Value));
                    break;

                case AnimatorControllerParameterType.Trigger:
                    m_Animator.SetTrigger(ParamName);
                    break;
            }
        }
    }


    public void SetMirror(bool IsMirror)
    {
        // Does nothing if the controller has no "SetMirror" parameter.
        SetParameter("SetMirror", IsMirror);        
    }


    /// <summary>
    /// Returns null for an unknown name instead of logging, unlike the play methods.
    /// </summary>
    public AnimationClip GetAnimationClip(string ClipName)
    {
        AnimationDefine.AniClipInfo AniClip = null;
        if (m_dicAnimation.TryGetValue(ClipName.ToLower(), out AniClip) == false)
        {
            return null;
        }

        return AniClip.m_Clip;
    }


    //////////////////////////////////////////////
    // 2020. 08. 13
    // act_idle 변경 로직
    // 원인_1 : 기존 히트 모션 종료 시 act_idle로 PlayAniClip의 Trigger를 걸어주던 방식이 히트 모션 재생 시 객체 Collider가 동시에 FixedUpdate에 참조되어
    //          트리거가 발동하지 못하던 문제.
    // 원인_2 : Mecanim의 Auto_Exit Time 방식 이슈
    //       - Play On Awake 방식보다 부르는 State에서의 Exit Time  방식을 이용하여 딜레이 타이밍을 조절해서 악용해보려고 했으나 실패했다.
    //         Dash motion-> Idle Exit Time:0.4 -> Walk 
    //
    // 해결 : Idle Motion은 대기 상태이므로 Nomal Time을 계산하지 않고 timber로 Coroutine을 돌려서 몇 초 후에 idle로 빠지게 하는 방식 적용.
    /////////////////////////////////////////////
    public void OnAniEnd()
    {
        // Only in the two battle scene types, and only once the scene reports the last hit, does a
        // clip end lead back to Idle with a 0.1 s fade.
        if (Singleton<SceneLoadingManager>.Instance.CurrentSceneType == GameDefine.e_SceneType.Battle ||
            Singleton<SceneLoadingManager>.Instance.CurrentSceneType == GameDefine.e_SceneType.Battle_HardCore)
        {
            if (Singleton<BattleScene>.Instance.IsLastHit)
            {
                PlayAniClip(AnimationDefine.e_AniState.Idle, 1, 0.1f);
            }
        }
    }
    ///////////////////////////////////////////////



    public void PlayStun()
    {
        // Cancels any pending Idle return so it cannot cut the stun short.
        Cancel_CoroutineIdle();
        PlayAniClip(AnimationDefine.e_AniState.Abnormal_Stun);
    }

    

    public void PlayKnock()
    {
        Cancel_CoroutineIdle();

        // AI states other than the three listed play nothing, but the Idle return is still
        // cancelled.
        switch (thisBattleObject.thisAICtrl.CurState)
        {
            case AIDefine.e_AIState.Abnormal_KnockUpFront:
                PlayAniClip(AnimationDefine.e_AniState.Abnormal_KnockUp);
                break;

            case AIDefine.e_AIState.Abnormal_KnockDownBack:
                PlayAniClip(AnimationDefine.e_AniState.Abnormal_KnockDownBack);
                break;

            case AIDefine.e_AIState.Abnormal_KnockBackBack:
                PlayAniClip(AnimationDefine.e_AniState.Abnormal_KnockBackBack);
                break;
        }
    }


    

    public void OnAirHit()
    {
        // The flag is set before the fall chain starts; Coroutine_Fall clears it unless the object
        // is dead.
        thisBattleObject.IsAbnormal_Airing = true;        

        // After a fixed delay, the airborne object moves on to Coroutine_Fall.
        StartCoroutine(Coroutine_AiringHitRecv());
    }

    IEnumerator Coroutine_AiringHitRecv()
    {
        yield return new WaitForSeconds(0.6667f);

        yield return StartCoroutine(Coroutine_Fall());
    }



    public void OnDownStart()
    {
        StartCoroutine(Coroutine_DownStart());
    }


    public void SetAiringHit()
    {
        StopCoroutine("Coroutine_AiringHitRecv");
        // StopAllCoroutines also ends any Hit-to-Idle or fall chain, so a new air hit restarts the
        // sequence from the knock-up clips.
        StopAllCoroutines();

        StartCoroutine(Coroutine_AiringHit());
    }

    IEnumerator Coroutine_AiringHit()
    {
        PlayAniClip(AnimationDefine.e_AniState.Abnormal_KnockUpIdle, 1.0f, 0.1f);

        // The knock-up idle clip gets one frame before the hit clip replaces it, and the hit
        // clip's length sets the wait that follows.
        yield return null;

        float PrevTime = PlayAniClip(AnimationDefine.e_AniState.Abnormal_KnockUpHit);

        yield return new WaitForSeconds(PrevTime);

        yield return StartCoroutine(Coroutine_Fall());
    }


    IEnumerator Coroutine_Fall()
    {
        // A dead object ends the chain here and keeps its airing flag as it was.
        if (thisBattleObject.IsDead)
            yield break;

        thisBattleObject.IsAbnormal_Airing = false;

        float PrevTime = PlayAniClip(AnimationDefine.e_AniState.Abnormal_KnockFall);

        yield return new WaitForSeconds(PrevTime);

        yield return StartCoroutine(Coroutine_DownStart());
    }

    public IEnumerator Coroutine_FallStrong()
    {
        // Ends any other coroutine chain on this component before the strong fall starts.
        StopAllCoroutines();

        if (thisBattleObject.IsDead)
            yield break;

        thisBattleObject.IsAbnormal_Airing = false;

        float PrevTime = PlayAniClip(AnimationDefine.e_AniState.Abnormal_KnockFallStrong);
        // Pushes against the facing on x: an object facing +x is pushed toward -x, otherwise
        // toward +x, and both cases also push downward.
        if (thisBattleObject.transform.forward.x > 0)
        {
            thisBattleObject.thisRigidBody.AddForce(new Vector3(-10000, -1000, 0), ForceMode.Acceleration);
        }
        else
        {
            thisBattleObject.thisRigidBody.AddForce(new Vector3(10000, -1000, 0), ForceMode.Acceleration);
        }

        yield return new WaitForSeconds(PrevTime);

        yield return StartCoroutine(Coroutine_DownStart());
    }


    IEnumerator Coroutine_DownStart()
    {
        if (thisBattleObject.IsDead)
            yield break;

        AnimationDefine.e_AniState DownState = AnimationDefine.e_AniState.Down_Front;
        // The clip playing now decides the side. The two back knocks land on the back; anything
        // else lands on the front, for example KnockFall after Coroutine_Fall.
        if (CurrentAniInfo.m_State == AnimationDefine.e_AniState.Abnormal_KnockDownBack || CurrentAniInfo.m_State == AnimationDefine.e_AniState.Abnormal_KnockBackBack)
        {
            DownState = AnimationDefine.e_AniState.Down_Back;
        }

        PlayAniClip(DownState);

        // The object lies down for a fixed second before rising.
        yield return new WaitForSeconds(1.0f);

        yield return StartCoroutine(Coroutine_Rising());
    }


    IEnumerator Coroutine_Rising()
    {
        if (thisBattleObject.IsDead == false)
        {
            AnimationDefine.e_AniState RisingState = AnimationDefine.e_AniState.Rising_Front;

            // Down_Back, set by the previous step, picks Rising_Back; any other state rises from
            // the front.
            if (CurrentAniInfo.m_State == AnimationDefine.e_AniState.Down_Back)
            {
                RisingState = AnimationDefine.e_AniState.Rising_Back;
            }

            float AniTime = PlayAniClip(RisingState);

            yield return new WaitForSeconds(AniTime);
        }


        // Death is checked again after the wait, so an object that dies while rising neither
        // clears its knock state nor returns to Idle.
        if (thisBattleObject.IsDead == false)
        {
            thisBattleObject.SetAbnormal_Knock(false, DBDefine.e_AttackPosType.All);

            PlayAniClip(AnimationDefine.e_AniState.Idle);
        }
    }
}
