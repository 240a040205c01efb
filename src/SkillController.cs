/*
 * Drives a battle object's attacks by building Action objects from table indices, each a short
 * list of BaseSkill steps, and playing them in sequence. Combos live in numbered slots, each with
 * a hit rate. PlayAction walks the actions of the current slot and rolls the slot's rate on the
 * slot's first action; when the roll fails it falls back to a random normal attack or a finish
 * attack. After KnockComboInit, knock combos per knock type take the place of the slot chain, and
 * PlayKnockAction hands control back to it when its list runs out. The play paths run through
 * UseSkill, which alternates with PlayMove through coroutine callbacks until the current Action
 * has no skill left, then sets the matching end AI state.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillController : MonoBehaviour
{
    private BattleObject thisBattleObject = null;
    private AnimationController thisAniCtrl = null;
    private AttackController thisAttackCtrl = null;

    // Current Action / Skill
    private Action CurrentAction = null;
    /// <summary>
    /// The skill last taken from CurrentAction; null once that action has no skill left.
    /// </summary>
    private BaseSkill CurrentSkill = null;

    // Default Action
    private Dictionary<ObjectDefine.e_DefaultActionType, Action> m_dicDefaultAction = new Dictionary<ObjectDefine.e_DefaultActionType, Action>();

    // Knock Combo
    private Dictionary<ObjectDefine.e_KnockComboType, List<Action>> m_dicKnockCombo = new Dictionary<ObjectDefine.e_KnockComboType, List<Action>>();

    // Common Combo
    private Dictionary<GameDefine.e_ComboBoxSlotType, List<Action>> m_dicSlotComboInfo         = new Dictionary<GameDefine.e_ComboBoxSlotType, List<Action>>();
    private Dictionary<GameDefine.e_ComboBoxSlotType, float>    m_dicSlotRate                   = new Dictionary<GameDefine.e_ComboBoxSlotType, float>();
    private GameDefine.e_ComboBoxSlotType   m_CurrentComboSlot      = GameDefine.e_ComboBoxSlotType.Slot0;
    private GameDefine.e_ComboBoxSlotType   m_LastComboSlot         = GameDefine.e_ComboBoxSlotType.Slot0;
    /// <summary>
    /// The slot held before the last reset or advance; Max until one of those happens.
    /// </summary>
    private GameDefine.e_ComboBoxSlotType   m_PrevComboSlot         = GameDefine.e_ComboBoxSlotType.Max;

    // Current Combo
    private int                             m_CurrentActionNum      = -1;

    // 현재 전이 방식이 처맞는 방식인지
    private ObjectDefine.e_KnockComboType   m_CurrentKnockComboType = ObjectDefine.e_KnockComboType.Max;
    

    // 현재 콤보가1타인가?
    public bool GetIsFirstCombo()
    {
        // Looks only at the slot and not at the action index, so it stays true across every action
        // of Slot0.
        if (m_CurrentComboSlot == GameDefine.e_ComboBoxSlotType.Slot0)
            return true;

        return false;
    }

    /// <summary>
    /// Every Action in the three collections is released before its collection is cleared; slot
    /// rates are dropped last.
    /// </summary>
    public void Release()
    {
        foreach (Action action in m_dicDefaultAction.Values)
            action.Release();
        m_dicDefaultAction.Clear();

        foreach (List<Action> actionList in m_dicKnockCombo.Values)
        {
            foreach (Action action in actionList)
                action.Release();
            actionList.Clear();
        }
        m_dicKnockCombo.Clear();

        foreach (List<Action> actionList in m_dicSlotComboInfo.Values)
        {
            foreach (Action action in actionList)
                action.Release();
            actionList.Clear();
        }
        m_dicSlotComboInfo.Clear();
        m_dicSlotRate.Clear();
    }

    public void Init()
    {
        // Requires a BattleObject on the same GameObject and takes its animation and attack
        // controllers, so that object must already have them set.
        thisBattleObject    = this.gameObject.GetComponent<BattleObject>();
        thisAniCtrl         = thisBattleObject.thisAniCtrl;
        thisAttackCtrl      = thisBattleObject.thisAttackCtrl;
        
        m_CurrentComboSlot  = GameDefine.e_ComboBoxSlotType.Slot0;
        m_LastComboSlot     = GameDefine.e_ComboBoxSlotType.Slot0;
    }

    #region Controller Interface

    // 첫 타가 아닌 경우
    public void ComboCurrentInit()
    {
        // Puts the chain back at the start of Slot0 and remembers the slot it left; -1 makes the
        // next PlayAction land on action 0.
        m_PrevComboSlot     = m_CurrentComboSlot;
        m_CurrentComboSlot  = GameDefine.e_ComboBoxSlotType.Slot0;
        m_CurrentActionNum  = -1;
    }

    // 전이 중인 경우
    public void KnockComboInit( ObjectDefine.e_KnockComboType Type )
    {
        // Running skill coroutines are stopped on every call, even when the knock type is
        // unchanged.
        StopAllCoroutines();

        // Combo_Slot_Num은 맨 앞에서 ++를 하기 때문에 -1로 둔다
        if (m_CurrentKnockComboType != Type)
        {
            // Only a change of knock type restarts the knock chain and shows its UI text;
            // repeating the same type keeps the current position, so that chain continues.
            m_CurrentActionNum          = -1;
            m_CurrentKnockComboType     = Type;

            // Knock 우선
            if (thisBattleObject.IsPlayer && UI.Panel_PlayerBattleAttackInfo != null)
            {
                switch(Type)
                {
                    case ObjectDefine.e_KnockComboType.KnockUp:
                        UI.Panel_PlayerBattleAttackInfo.SetActiveFx(GameDefine.e_ActionTextDefine.Air);
                        break;

                    case ObjectDefine.e_KnockComboType.KnockBack:
                        UI.Panel_PlayerBattleAttackInfo.SetActiveFx(GameDefine.e_ActionTextDefine.KnockBack);
                        break;

                    case ObjectDefine.e_KnockComboType.KnockDown:
                        UI.Panel_PlayerBattleAttackInfo.SetActiveFx(GameDefine.e_ActionTextDefine.KnockDown);
                        break;
                }
            }

            // 액션 슬롯 전부 잠그기
            if (UI.Battle != null)
                UI.Battle.UnSelectAllSlot();
        }
    }


    // 기본 액션 셋팅
    public void AddDefaultAction()
    {
        if (thisBattleObject.DBInfo == null)
            return;

        // 이미 만들어져 있는거 너머가기
        for (ObjectDefine.e_DefaultActionType i = ObjectDefine.e_DefaultActionType.Normal0; i < ObjectDefine.e_DefaultActionType.Max; i++)
        {
            // Types already present are kept, so repeated calls only fill gaps; each index comes
            // from iDefaultAction at the type's integer value, and a type whose action cannot be
            // built stays absent.
            if (m_dicDefaultAction.ContainsKey(i))
                continue;

            Action newAction = CreateAction(thisBattleObject.DBInfo.iDefaultAction[(int)i]);
            if (newAction == null)
                continue;

            m_dicDefaultAction.Add(i, newAction);
        }
    }

    // 기본 액션 수정
    public void UpdateDefaultAction( ObjectDefine.e_DefaultActionType Type, int ActionIdex )
    {
        // The replacement is built before the old action is touched, so a bad index leaves the
        // current default in place.
        Action newAction = CreateAction(ActionIdex);
        if (newAction == null)
            return;

        if (m_dicDefaultAction.ContainsKey(Type))
        {
            m_dicDefaultAction[Type].Release();
            m_dicDefaultAction.Remove(Type);
        }

        m_dicDefaultAction.Add(Type, newAction);
    }

    // 기본 액션 획득
    public Action GetDefaultAction( ObjectDefine.e_DefaultActionType Type )
    {
        Action Info = null;
        m_dicDefaultAction.TryGetValue(Type, out Info);
        return Info;
    }

    // 콤보 슬롯별 확률 획득
    public float GetSlotRate( GameDefine.e_ComboBoxSlotType Type, bool IsIgnoreBuff = false )
    {
        // 콤보 정보가 없으면 Default 리턴
        if (m_dicSlotRate.ContainsKey(Type) == false)
            return 0;

        // Rates are compared with a roll from 0 to 100 in PlayAction, so they act as percentages;
        // a slot with no stored rate yields 0.
        float Rate = m_dicSlotRate[Type];

        // Buffs act as bounds, not additions: for the player, ComboRateUp raises a lower rate to
        // the buff value (30 with a buff of 50 gives 50); for anyone else, ComboRateDown lowers a
        // higher rate to the buff value.
        if (IsIgnoreBuff == false)
        {
            // 스킬 강화, 약화
            if (thisBattleObject.IsPlayer)
            {
                float BuffRate = 0;
                if (true == Singleton<MyBuffInfo>.Instance.GetIsBuff(DBDefine.e_BuffKind.ComboRateUp, out BuffRate))
                {
                    if (Rate < BuffRate)
                        Rate = BuffRate;
                }
            }
            else
            {
                float BuffRate = 0;
                if (true == Singleton<MyBuffInfo>.Instance.GetIsBuff(DBDefine.e_BuffKind.ComboRateDown, out BuffRate))
                {
                    if (Rate > BuffRate)
                        Rate = BuffRate;
                }
            }
        }

        return Rate;
    }

    // 마지막 슬롯 정보 획득
    public float GetLastSlotInfo()
    {
        return GetSlotRate(m_LastComboSlot);
    }

    // 다음 슬롯 정보 획득
    public float GetNextSlotRate()
    {
        // Steps one slot past the current one and wraps to Slot0 beyond m_LastComboSlot; with
        // current and last both Slot2, this returns Slot0's rate.
        GameDefine.e_ComboBoxSlotType nextSlot = m_CurrentComboSlot + 1;
        if (nextSlot > m_LastComboSlot)
            nextSlot = GameDefine.e_ComboBoxSlotType.Slot0;

        return GetSlotRate(nextSlot);
    }

    // 수집된 모든 슬롯 확률 획득
    public float GetTotalSlotRate( GameDefine.e_ComboBoxSlotType eSlot )
    {
        // 현재 슬롯타입이 뭔지?
        GameDefine.e_ComboBoxSlotType _slot = GameDefine.e_ComboBoxSlotType.Slot0;

        // 총 명중률
        float totalRate= 0f;

        // 수집된 슬롯만큼 찾아들어가기 
        Dictionary<GameDefine.e_ComboBoxSlotType, float>.Enumerator iter = m_dicSlotRate.GetEnumerator();
        // Sums entries in the dictionary's enumeration order, not by slot key; the counter starts
        // at Slot0 and rises after each add, so one entry is summed when eSlot is at most one step
        // past Slot0, two when it is two steps past, and so on.
        while(iter.MoveNext())
        {
            totalRate += iter.Current.Value;

            // 확률노들 다 찾으면 빠져나가기
            _slot += 1;
            if (_slot >= eSlot)
                break;
        }

        return totalRate;
    }
    public float GetTotalSlotRate()
    {
        // 적용된 명중률 모두 합산하기
        float totalRate = 0f;

        // 수집된 슬롯만큼 찾아들어가기
        Dictionary<GameDefine.e_ComboBoxSlotType, float>.Enumerator iter = m_dicSlotRate.GetEnumerator();
        // Adds every stored rate as stored, with no buff bounds applied.
        while (iter.MoveNext())
        {
            totalRate += iter.Current.Value;
        }

        return totalRate;   
    }

    // 전이 컴보 세팅
    public void AddKnockCombo()
    {
        // 타입별 처맞기
        if (thisBattleObject.DBInfo == null)
            return;

        // Types already built are skipped, and a DB combo index of 0 means the object has no knock
        // combo of that type.
        for(ObjectDefine.e_KnockComboType nType = ObjectDefine.e_KnockComboType.KnockUp; nType < ObjectDefine.e_KnockComboType.Max; nType++)
        {
            // 이미 만들어져 있는 경우 
            if (m_dicKnockCombo.ContainsKey(nType))
                continue;

            int ComboIndex = 0;
            switch (nType)
            {
                case ObjectDefine.e_KnockComboType.KnockUp:
                    ComboIndex = thisBattleObject.DBInfo.iComboKnockUp;
                    break;

                case ObjectDefine.e_KnockComboType.KnockDown:
                    ComboIndex = thisBattleObject.DBInfo.iComboKnockDown;
                    break;

                case ObjectDefine.e_KnockComboType.KnockBack:
                    ComboIndex = thisBattleObject.DBInfo.iComboKnockBack;
                    break;
            }
            if (ComboIndex == 0)
                continue;

            // 컴보 정보 테이블에서 읽어오기 
            DBDefine.ComboBoxInfo Info = Singleton<TableManager>.Instance.GetComboBoxInfo(ComboIndex);
            // A missing table row is logged and only that type is left out; the remaining types
            // still load.
            if (Info == null)
            {
                Debug.LogErrorFormat("콤보 테이블에 [ {0} ]인덱스 정보가 없습니다", ComboIndex.ToString());
                continue;
            }

            // 액션 정보 읽기
            List<Action> listAction = CreateActionList(Info);

            // 추가
            m_dicKnockCombo.Add(nType, listAction);
        }
    }

    // 전이 컴보 수정
    public void UpdateKnockCombo(ObjectDefine.e_KnockComboType Type, int ComboIndex)
    {
        #region 0으로 받게 되면 오브젝트에 설정된 Default로 변경

        // Passing 0 reloads the object's own default combo for this type from DBInfo.
        if (ComboIndex == 0)
        {
            switch (Type)
            {
                case ObjectDefine.e_KnockComboType.KnockUp:
                    ComboIndex = thisBattleObject.DBInfo.iComboKnockUp;
                    break;

                case ObjectDefine.e_KnockComboType.KnockDown:
                    ComboIndex = thisBattleObject.DBInfo.iComboKnockDown;
                    break;

                case ObjectDefine.e_KnockComboType.KnockBack:
                    ComboIndex = thisBattleObject.DBInfo.iComboKnockBack;
                    break;
            }
        }

        #endregion

        // 컴보 정보 테이블에서 읽어오기 
        DBDefine.ComboBoxInfo Info = Singleton<TableManager>.Instance.GetComboBoxInfo(ComboIndex);
        if (Info == null)
        {
            Debug.LogErrorFormat("콤보 테이블에 [ {0} ]인덱스 정보가 없습니다", ComboIndex.ToString());
            return;
        }

        // 메모리 해제
        List<Action> listAction = GetKnockComboInfo(Type);
        // Only a type that already has a list is rebuilt; an absent type stays absent.
        if (listAction == null)
            return;

        // The old actions are released before the new list is stored under the same key.
        foreach (Action action in listAction)
            action.Release();
        listAction.Clear();
        // 재구성
        listAction = CreateActionList(Info);
        m_dicKnockCombo[Type] = listAction;
    }

    // 전이 컴보 정보 획득
    private List<Action> GetKnockComboInfo( ObjectDefine.e_KnockComboType Type )
    {
        List<Action> Info = null;
        m_dicKnockCombo.TryGetValue(Type, out Info);
        return Info;
    }

    // 현재 전이 컴보 정보 획득
    private List<Action> GetCurrentKnockComboInfo()
    {
        return GetKnockComboInfo(m_CurrentKnockComboType);
    }


    // 일반 컴보 추가
    public bool AddComboInfo( GameDefine.e_ComboBoxSlotType Type, int ComboIndex )
    {
        // 이미 들어가있는 슬롯 번호네?
        bool IsOverWrite = (m_dicSlotComboInfo.ContainsKey(Type) == false);

        // 액션 설정
        DBDefine.ComboBoxInfo Info = Singleton<TableManager>.Instance.GetComboBoxInfo(ComboIndex);
        // IsOverWrite is true when the slot is new, which selects Add below; an existing slot has
        // its list replaced through the indexer. Once the row exists, m_LastComboSlot rises to
        // this slot if it is higher and never shrinks here.
        if (Info == null)
        {
            Debug.LogErrorFormat("콤보 테이블에 [ {0} ]인덱스 정보가 없습니다", ComboIndex.ToString());
            return false;
        }

        // 콤보 슬롯 Num 갱신
        if (Type >= m_LastComboSlot)
            m_LastComboSlot = Type;

        // 액션 정보 읽기
        List<Action> listAction = CreateActionList(Info);

        // 추가
        if (IsOverWrite)
            m_dicSlotComboInfo.Add(Type, listAction);
        else
            m_dicSlotComboInfo[Type] = listAction;

        return true;
    }


    // 일반 콤보 확률 추가
    public bool AddComboRate( GameDefine.e_ComboBoxSlotType Type, float Rate )
    {
        // 이미 들어가있는 슬롯 번호네?
        bool IsOverWrite = (m_dicSlotRate.ContainsKey(Type) == false);

        // 중복된 데이터 추가라면 무시시키기
        if (false == IsOverWrite)
            return false;

        // Rate 획득
        m_dicSlotRate.Add(Type, Rate);

        // Reached only for a new slot; a slot that already had a rate returned false above and
        // kept its first value, leaving overwrites to UpdateComboRate.
        return true;
    }

    // 일반 콤보 확률 수정
    public void UpdateComboRate( GameDefine.e_ComboBoxSlotType Type, float Rate )
    {
        // 이미 들어가있는 슬롯 번호네?
        bool IsOverWrite = m_dicSlotRate.ContainsKey(Type);

        // Rate 획득
        if (IsOverWrite == true)
            m_dicSlotRate[Type] = Rate;
        else
            m_dicSlotRate.Add(Type, Rate);
    }

    // 플레이어 셋팅
    public void SetPlayerComboRate( GameDefine.e_SceneType SceneType )
    {
        // 몬스터는 등록 안함
        if (thisBattleObject.IsPlayer == false)
            return;

        // Player only: each slot from Slot0 up to Max takes UseRate from the account, from the PvP
        // set when the scene is Pvp; slots without info keep their rate, and the stack display is
        // refreshed afterwards.
        for (GameDefine.e_ComboBoxSlotType i = GameDefine.e_ComboBoxSlotType.Slot0; i < GameDefine.e_ComboBoxSlotType.Max; i++)
        {
            ComboSlotInfo Info;
            if (SceneType == GameDefine.e_SceneType.Pvp)
                Info = Singleton<MyAccount>.Instance.GetPvpComboSlotInfo(i);
            else
                Info = Singleton<MyAccount>.Instance.GetComboSlotInfo(i);
            if (Info != null)
                UpdateComboRate(i, Info.UseRate);
        }

        // 체력바 갱신
        if (thisBattleObject.thisStackInfo != null)
            thisBattleObject.thisStackInfo.UpdateEva();
    }

    // 일반 컴보 정보 획득
    private List<Action> GetComboInfo( GameDefine.e_ComboBoxSlotType Type )
    {
        List<Action> Info = null;
        m_dicSlotComboInfo.TryGetValue(Type, out Info);
        return Info;
    }

    // 현재 일반 컴보 정보 획득
    private List<Action> GetCurrentComboInfo()
    {
        // Reads the slot currently in the cycle; a missing list is logged here and handled by the
        // caller as null.
        List<Action> Info = GetComboInfo(m_CurrentComboSlot);
        if (Info == null)
            Debug.LogError("사용가능한 콤보 정보를 찾을 수 없습니다");

        return Info;
    }

    // Combo 정보
    private List<Action> CreateActionList( DBDefine.ComboBoxInfo Info )
    {
        List<Action> listAction = new List<Action>();
        // 액션 수집
        for (int i = 0; i < 5; i++)
        {
            // 액션 번호 0이면 패스
            int ActionNum = Info.ActionIndex[i];
            // A combo row holds up to five action indices and the first 0 ends the list, while an
            // index whose action fails to build is skipped and later indices still load; the
            // result can be empty.
            if (ActionNum == 0)
                break;

            Action newAction = CreateAction(ActionNum);
            if (newAction != null)
                listAction.Add(newAction);
        }
        return listAction;
    }

    /// <summary>
    /// 액션 정보 생성
    /// </summary>
    /// <param name="ActionIndex">액션 테이블 인덱스</param>
    /// <returns></returns>
    private Action CreateAction(int ActionIndex)
    {
        // 액션 정보
        DBDefine.ActionInfo ActionInfo = Singleton<TableManager>.Instance.GetActionInfo(ActionIndex);
        // A missing action row is logged and yields null.
        if (ActionInfo == null)
        {
            Debug.LogErrorFormat("액션 테이블에 [ {0} ]인덱스 정보가 없습니다", ActionIndex.ToString());
            return null;
        }

        // 스킬 정보
        Action newAction = new Action();
        // Up to three action units, stopping at the first move index of 0; each unit becomes one
        // BaseSkill through Action.Add.
        for (int k = 0; k < 3; k++)
        {
            // 무브 번호 0이면 패스
            int MoveNum = ActionInfo.ActionUnit[k].iMoveIndex;
            if (MoveNum == 0)
                break;

            newAction.Add(thisBattleObject, ActionInfo.ActionUnit[k]);
        }

        // If every unit's move lookup failed, the Action is empty and is dropped as null.
        if (newAction.GetCount() == 0)
            return null;

        return newAction;
    }


    // 평범한 콤보 액션 실행
    public void PlayAction()
    {
        // 이미 쓰러진 상태?
        if (thisBattleObject.IsDead)
            return;

        // Action List 정보 획득
        List<Action> actionList = GetCurrentComboInfo();

        // 콤보 종료
        m_CurrentActionNum++;
        // The index is bumped first; once it passes the end of the slot's list, or the slot has
        // none, the chain moves to the next slot, wrapping from m_LastComboSlot to Slot0, and
        // starts at its action 0.
        if (actionList == null || m_CurrentActionNum + 1 > actionList.Count)
        {
            // 콤보 종료 조건 검색
            m_PrevComboSlot     = m_CurrentComboSlot;
            m_CurrentComboSlot += 1;
            if (m_CurrentComboSlot > m_LastComboSlot)
                m_CurrentComboSlot = GameDefine.e_ComboBoxSlotType.Slot0;

            // 새 콤보리스트 획득
            actionList          = GetCurrentComboInfo();
            m_CurrentActionNum  = 0;
        }

        // 현재 슬롯에 정보가 있는지 체크, 없으면 백 액션 재생
        float SlotRate = GetSlotRate(m_CurrentComboSlot);

        // 백액션 재생 여부 체크
        if (m_CurrentActionNum == 0)
        {
            // The roll happens only on a slot's first action, so a passed roll commits to the
            // whole slot. Float Random.Range includes both ends, so a rate of 100 always passes;
            // with rate 70 a roll of 85 fails and plays the finish action on a stunned target, or
            // a random normal attack otherwise.
            float Rate = UnityEngine.Random.Range(0f, 100f);
            if (Rate > SlotRate)
            {
                // 처맞고 있는 상태에서 백어택 나오네
                if (thisBattleObject.TargetObject != null && thisBattleObject.TargetObject.IsAbnormal_Stun)
                    PlayFinishAction();
                else
                    PlayNormalAction();

                return;
            }
        }

        // A slot without an action list plays a normal attack instead.
        if (actionList == null)
        {
            PlayNormalAction();
            return;
        }

        CurrentAction = actionList[m_CurrentActionNum];
        // Resets the action's skill cursor so UseSkill starts from its first skill.
        CurrentAction.Init();

        // 컴보, 전이, 카운터별 로직 처리 
        thisBattleObject.SetAIState(AIDefine.e_AIState.Skill);

        // 실제 스킬 발동
        UseSkill();

        // 플레이어일 경우 슬롯 강조
        if (thisBattleObject.thisObjectType == ObjectDefine.e_ObjectType.Player)
        {
            // 1타에서 티를 낸다
            if (m_CurrentActionNum == 0)
            {
                // The player's slot is highlighted once per slot, on its first action.
                if (UI.Battle != null)
                    UI.Battle.SelectSlot((int)m_CurrentComboSlot);
            }
        }
    }

    // 처맞는 전이 액션 실행
    public void PlayKnockAction()
    {
        // 이미 쓰러진 상태?
        if (thisBattleObject.IsDead)
            return;

        // Action List 정보 획득
        bool IsNoMoreAction         = false;
        // A missing list for the current knock type is treated the same as a finished one.
        List<Action> actionList     = GetCurrentKnockComboInfo();

        // 전이액션이 없는경우, 전이액션이 끝난경우
        if (actionList == null)
            IsNoMoreAction = true;

        // 전이 종료
        m_CurrentActionNum++;
        if (actionList != null && m_CurrentActionNum + 1 > actionList.Count)
            IsNoMoreAction = true;

        // 전이 정보가 없거나 하나의 Combo가 끝났으면 다음 Combo 실행
        if (IsNoMoreAction)
        {
            // 콤보 종료 조건 검색
            m_CurrentComboSlot += 1;
            // When the knock chain ends, the slot advances with wraparound, the knock state and
            // index are reset, and PlayAction resumes the slot chain; its own increment brings the
            // index to 0.
            if (m_CurrentComboSlot > m_LastComboSlot)
                m_CurrentComboSlot = GameDefine.e_ComboBoxSlotType.Slot0;

            // 초기화
            m_CurrentKnockComboType     = ObjectDefine.e_KnockComboType.Max;
            m_CurrentActionNum          = -1;

            // 기본 콤보 실행
            PlayAction();
            return;
        }

        // The AI state set next is Skill_Knock, so UseSkill closes this chain with
        // Skill_Knock_End.
        CurrentAction = actionList[m_CurrentActionNum];

        // 컴보, 전이, 카운터별 로직 처리 
        thisBattleObject.SetAIState(AIDefine.e_AIState.Skill_Knock);

        // 실제 스킬 발동
        UseSkill();
    }

    // 카운터 액션 실행
    public void PlayCounterAction()
    {
        // 이미 쓰러진 상태?
        if (thisBattleObject.IsDead)
            return;

        // 기본 반격기 타입 획득
        CurrentAction = GetDefaultAction(ObjectDefine.e_DefaultActionType.Counter);
        if (CurrentAction == null)
            Debug.LogError("반격기 정보를 찾을 수 없습니다.");

        // 카운터 발동
        thisBattleObject.TargetObject.SetAIState(AIDefine.e_AIState.Damage);
        // The target enters Damage before this object enters Skill_Counter; the UI text is Counter
        // for the player and ComboBreak for anyone else.
        thisBattleObject.SetAIState(AIDefine.e_AIState.Skill_Counter);

        // 모든 슬롯 끄기
        if (UI.Battle != null)
            UI.Battle.UnSelectAllSlot();

        // 연격이 뜬다
        if (thisBattleObject.IsPlayer)
        {
            if (UI.Panel_PlayerBattleAttackInfo != null)
                UI.Panel_PlayerBattleAttackInfo.SetActiveFx(GameDefine.e_ActionTextDefine.Counter);
        }
        else
        {
            if (UI.Panel_PlayerBattleAttackInfo != null)
                UI.Panel_PlayerBattleAttackInfo.SetActiveFx(GameDefine.e_ActionTextDefine.ComboBreak);
        }

        // 실제 스킬 발동
        UseSkill();
    }

    // 평타
    void PlayNormalAction()
    {
        // 이미 쓰러진 상태?
        if (thisBattleObject.IsDead)
            return;

        // 평타 선정
        int randomType = UnityEngine.Random.Range(0, 3);
        // Integer Random.Range excludes the upper bound, so this picks DefaultActionType value 0,
        // 1 or 2.
        CurrentAction = GetDefaultAction((ObjectDefine.e_DefaultActionType)randomType);
        if (CurrentAction == null)
            Debug.LogError("평타 정보를 찾을 수 없습니다.");

        thisBattleObject.SetAIState(AIDefine.e_AIState.Skill_Normal);
        // The target is set to None here; PlayMove later moves it to Defence on the first skill if
        // it is not knocked.
        thisBattleObject.TargetObject.SetAIState(AIDefine.e_AIState.None);

        // 모든 슬롯 끄기
        if (UI.Battle != null)
            UI.Battle.UnSelectAllSlot();
         
        // 연격이 뜬다
        if (thisBattleObject.IsPlayer && UI.Panel_PlayerBattleAttackInfo != null)
            UI.Panel_PlayerBattleAttackInfo.SetActiveFx(GameDefine.e_ActionTextDefine.Basic);

        // 실제 스킬 발동
        UseSkill();
    }

    // 마무리 초식
    void PlayFinishAction()
    {
        // 이미 쓰러진 상태?
        if (thisBattleObject.IsDead)
            return;

        // 기본 반격기 타입 획득
        CurrentAction = GetDefaultAction(ObjectDefine.e_DefaultActionType.Finish);
        if (CurrentAction == null)
            Debug.LogError("마무리액션 정보를 찾을 수 없습니다.");

        // The target is set to Damage only when it is not already knocked, so a knocked target
        // keeps its state.
        thisBattleObject.SetAIState(AIDefine.e_AIState.Skill_Finish);

        // Finish By Knock from Some Skill
        if (thisBattleObject.TargetObject.IsAbnormal_Knock == false)
            thisBattleObject.TargetObject.SetAIState(AIDefine.e_AIState.Damage);

        // 모든 슬롯 끄기
        if (UI.Battle != null)
            UI.Battle.UnSelectAllSlot();

        // 연격이 뜬다
        if (thisBattleObject.IsPlayer && UI.Panel_PlayerBattleAttackInfo != null)
            UI.Panel_PlayerBattleAttackInfo.SetActiveFx(GameDefine.e_ActionTextDefine.Finish);

        // 실제 스킬 발동
        UseSkill();
    }

    // 스킬 사용
    void UseSkill()
    {
        // 매인 화면 캐릭터 위치 초기화
        Singleton<GameManager>.Instance.SetCharacterPos();

        // 이미 쓰러진 상태?
        if (thisBattleObject.IsDead)
            return;

        // Each call takes the next skill from CurrentAction; RunAttackDistance calls PlayMove when
        // done, and PlayMove's animation coroutine calls UseSkill again, so an action with three
        // skills gets four calls, the last finding none.
        CurrentSkill = (CurrentAction != null) ? CurrentAction.GetUseSkill() : null;
        if (CurrentSkill != null)
        {
            StartCoroutine(CurrentSkill.Coroutine_RunAttackDistance(PlayMove));

            return;
        }

        // With no skill left the chain is over and the current AI state selects its end state; for
        // a counter the end state is set on the target, not on this object.
        AIDefine.e_AIState eCurrentAIState = thisBattleObject.GetAIState();

        // 컴보, 전이, 카운터별 로직 처리 
        if (eCurrentAIState == AIDefine.e_AIState.Skill)
            thisBattleObject.SetAIState(AIDefine.e_AIState.Skill_End);
        else if (eCurrentAIState == AIDefine.e_AIState.Skill_Knock)
            thisBattleObject.SetAIState(AIDefine.e_AIState.Skill_Knock_End);
        else if (eCurrentAIState == AIDefine.e_AIState.Skill_Counter)
            thisBattleObject.TargetObject.SetAIState(AIDefine.e_AIState.Skill_Counter_End);
        else if (eCurrentAIState == AIDefine.e_AIState.Skill_Normal)
            thisBattleObject.SetAIState(AIDefine.e_AIState.Skill_Normal_End);
        else if (eCurrentAIState == AIDefine.e_AIState.Skill_Finish)
            thisBattleObject.SetAIState(AIDefine.e_AIState.Skill_Finish_End);
    }

    // 무브
    void PlayMove()
    {
        // 이미 쓰러진 상태?
        if (thisBattleObject.IsDead)
            return;

        BattleObject TargetObject           = thisBattleObject.TargetObject;
        AIDefine.e_AIState eCurrentAIState  = thisBattleObject.GetAIState();

        // 콤보, 전이 스킬 준비
        // 카운터는 타겟 오브젝트에서 방어자세를 잡기 때문에 넘김
        if (eCurrentAIState == AIDefine.e_AIState.Skill)
        {
            // 아이콘 움직이기
            if(thisBattleObject.thisObjectType == ObjectDefine.e_ObjectType.Player)
                UI.Battle.MvoeIconScale((int)m_CurrentComboSlot, m_CurrentActionNum, CurrentAction.GetCurNum());

            // On the first skill of an action, a target that is not knocked goes into Defence; for
            // the player the slot icon is also moved using slot, action index and skill cursor.
            if (CurrentAction.IsFirstSkill() && TargetObject.IsAbnormal_Knock == false)
                TargetObject.SetAIState(AIDefine.e_AIState.Defence);
        }
        else if (eCurrentAIState == AIDefine.e_AIState.Skill_Normal)
        {
            if (CurrentAction.IsFirstSkill() && TargetObject.IsAbnormal_Knock == false)
                TargetObject.SetAIState(AIDefine.e_AIState.Defence);
        }


        // 이펙터, 사운드 재생
        if (CurrentSkill != null)
        {
            // The four coroutines run side by side, and only the animation one calls back into
            // UseSkill, so its end decides when the next skill starts.
            StartCoroutine(CurrentSkill.Coroutine_Animation(UseSkill));
            StartCoroutine(CurrentSkill.Coroutine_Attack());
            StartCoroutine(CurrentSkill.Coroutine_EffectGenerate());
            StartCoroutine(CurrentSkill.Coroutine_SoundPlay());
        }
    }

    #endregion


    /// <summary>
    /// 적용될 스킬 클래스,
    /// 스킬 1개마다 새로 Add해줘야 한다
    /// </summary>
    public class Action
    {
        private List<BaseSkill>     listSkill       = new List<BaseSkill>();
        /// <summary>
        /// Cursor into listSkill; -1 means before the first skill, and GetUseSkill increments it
        /// before reading.
        /// </summary>
        private int                 CurrnetNum      = -1;

        public Action()
        {
        }

        public void Init()
        {
            CurrnetNum    = -1;
        }

        public void Release()
        {
            listSkill.Clear();
        }

        public void Add( BattleObject OwnerObject, DBDefine.ActionUnitInfo Info )
        {
            // 무브 테이블에 저장된 셋팅정보 가져오기
            DBDefine.MovingInfo pInfo = Singleton<TableManager>.Instance.GetMoveInfo(Info.iMoveIndex);
            if (pInfo == null)
            {
                Debug.LogErrorFormat("{0}인덱스가 Move테이블 정보에 없습니다", Info.iMoveIndex.ToString());
                // A missing move row is logged and that unit is skipped, so an Action can hold
                // fewer skills than units, or none.
                return;
            }

            BaseSkill thisSkill = null;
            thisSkill           = new BaseSkill();

            thisSkill.Init(OwnerObject, Info, pInfo);
            listSkill.Add(thisSkill);
        }

        /// <summary>
        /// 현재 보유한 스킬 개수
        /// </summary>
        /// <returns></returns>
        public int GetCount()
        {
            return listSkill.Count;
        }

        /// <summary>
        /// 다음 스킬 셋팅, 없으면 null
        /// </summary>
        /// <returns></returns>
        public BaseSkill GetUseSkill()
        {
            // With two skills the calls yield skill 0, skill 1, then null with the cursor back at
            // -1, so the following call starts over at skill 0.
            CurrnetNum++;

            // 스킬이 모두 끝나면 한바퀴 돌고 다시 셋팅;
            if (CurrnetNum + 1 > GetCount())
            {
                CurrnetNum = -1;
                return null;
            }

            return listSkill[CurrnetNum];
        }

        /// <summary>
        /// 현재위치 획득
        /// </summary>
        /// <returns></returns>
        public int GetCurNum()
        {
            return CurrnetNum;
        }

        /// <summary>
        /// 지금 스킬이 처음 스킬인지 질의
        /// </summary>
        /// <returns></returns>
        public bool IsFirstSkill()
        {
            if (CurrnetNum == 0)
                return true;
            return false;
        }

        /// <summary>
        /// 지금 스킬이 마지막 스킬인지 질의
        /// </summary>
        /// <returns></returns>
        public bool IsFinalSkill()
        {
            // True when the cursor is on the last skill; with three skills that is cursor 2.
            if (listSkill.Count == CurrnetNum + 1)
                return true;
            return false;
        }
    }
}
