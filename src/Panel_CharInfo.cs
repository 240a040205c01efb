/*
 * Drives the battle HUD block for one character: portrait button, level and name label, HP bar,
 * EXP bar, floating damage numbers and the character-change control. Awake looks up every child
 * widget once and starts with the button disabled and both change sprites hidden.
 * SetCharChangeEnable and SetCharChangeButton decide whether the button is usable, based on the
 * scene type and the shared MyCharacter state. OnClick_CharChange validates the change and opens a
 * confirm dialog that routes to OnOkCharacterChange or OnCancel. StartCoolTime runs a per-frame
 * countdown that keeps the button locked; when it ends, it re-enables the button and clears
 * MyCharacter's cooldown flag.
 */
using UnityEngine;
using System.Collections;

public class Panel_CharInfo : MonoBehaviour
{
    private Transform thisTransform;

    private UIButton    m_buttonPlayer;
    private UILabel     m_labelPlayerLvName;

    private UISprite    m_spriteCoolTime;       // 캐릭터 체인지 불가능할 떄 보여지는 Sprite
    private UILabel     m_labelCoolTime;        // 캐릭터 체인지 불가능할 떄 보여지는 Sprite에 표기되는 시간

    private UISprite    m_spriteChange;         // 캐릭터 체인지 가능할 떄 보여지는 Sprite
    private UIProgressBar m_progressExp;        // 캐릭터 경험치
    private UISprite    m_spriteHp;             // 캐릭터 HP

    /// <summary>
    /// Anchor under the HP overlay; SetDamage copies its world x onto the damage text. Because it
    /// is a child of the overlay that SetHP scales on x, its world x moves as the bar shrinks.
    /// </summary>
    private Transform   m_transFX;
    /// <summary>
    /// Indexed by SetDamage's Critical argument: 0 is NomalDamage, 1 is CriticalDamage, 2 is
    /// CriticalDamage2X; no other index exists.
    /// </summary>
    private TextFx.TextFxNative[]   m_TextFX = new TextFx.TextFxNative[3];

	private void Awake ()
    {
        thisTransform = transform;

        m_buttonPlayer          = Helper.GetFindChildComponent<UIButton>(thisTransform, "Button_Player");
        m_spriteCoolTime        = Helper.GetFindChildComponent<UISprite>(m_buttonPlayer.transform, "Sprite_Cooltime");
        m_labelCoolTime         = Helper.GetFindChildComponent<UILabel>(m_spriteCoolTime.transform, "Label");

        m_spriteChange          = Helper.GetFindChildComponent<UISprite>(m_buttonPlayer.transform, "Sprite_Change");
        m_progressExp           = Helper.GetFindChildComponent<UIProgressBar>(thisTransform, "Exp");

        Transform Hp            = Helper.FindChild(thisTransform, "Hp");

        m_spriteHp              = Helper.GetFindChildComponent<UISprite>(Hp, "Overlay");
        m_transFX               = Helper.FindChild(m_spriteHp.transform, "TransX");
        m_TextFX[0]             = Helper.GetFindChildComponent<TextFx.TextFxNative>(Hp, "NomalDamage");
        m_TextFX[1]             = Helper.GetFindChildComponent<TextFx.TextFxNative>(Hp, "CriticalDamage");
        m_TextFX[2]             = Helper.GetFindChildComponent<TextFx.TextFxNative>(Hp, "CriticalDamage2X");

        Transform Name          = Helper.FindChild(thisTransform, "Name");

        m_labelPlayerLvName     = Helper.GetFindChildComponent<UILabel>(Name, "Label");

        // Button and both state sprites start off; only SetCharChangeEnable, SetCharChangeButton
        // or the cooldown coroutine turn them back on.
        m_buttonPlayer.isEnabled = false;

        m_spriteCoolTime.gameObject.SetActive(false);
        m_spriteChange.gameObject.SetActive(false);
    }

    /// <summary>
    /// 캐릭터 정보 설정
    /// </summary>
    public void SetInfo(BattleObject Obj, GameDefine.e_SceneType SceneType)
    {
        m_buttonPlayer.normalSprite = Obj.DBInfo.strIconName;
        // Level is formatted with group separators, so level 1234 reads "Lv 1,234" followed by the
        // name string looked up from the table.
        m_labelPlayerLvName.text = Helper.GetAppendString("Lv {0} {1}", Obj.thisStackInfo.Level.ToString("#,##0"), Singleton<TableManager>.Instance.GetStringInfo(Obj.DBInfo.iObjectName));

        // Resets the change control each time info is set; it stays off until SetCharChangeEnable
        // or SetCharChangeButton re-evaluates it.
        m_buttonPlayer.isEnabled = false;
        m_spriteChange.gameObject.SetActive(false);
    }

    /// <summary>
    /// 체력 설정
    /// </summary>
    public void SetHP(long HP, long MaxHP)
    {
        // A non-positive max would divide by zero or flip the sign, so it is mapped to 0 over 1,
        // an empty bar.
        if (MaxHP <= 0)
        {
            HP = 0;
            MaxHP = 1;
        }

        float fpos = (float)HP / (float)MaxHP;
        // The ratio becomes the overlay's x-scale: HP 250 of 1000 gives 0.25, HP above max clamps
        // to 1 and negative HP to 0.
        fpos = Mathf.Clamp(fpos, 0.0f, 1.0f);
        m_spriteHp.transform.localScale = new Vector3(fpos, 1.0f, 1.0f);
    }

    /// <summary>
    /// 경험치 설정
    /// </summary>
    public void SetExp(int Exp, int RequiredExp)
    {
        // Zero required EXP leaves the bar at its previous value instead of dividing by zero;
        // otherwise 30 of 120 sets 0.25, with no clamping done here.
        if (RequiredExp == 0)
        {
            return;
        }

        m_progressExp.value = (float)Exp / (float)RequiredExp;
    }

    /// <summary>
    /// 전투시 대미지 표시
    /// </summary>
    public void SetDamage(long Damage, int Critical)
    {
        // Critical picks which of the three effects plays; ResetAnimation before PlayAnimation
        // restarts it from the beginning if it was still running.
        m_TextFX[Critical].Text = Helper.ConvertBigInt(Damage);

        // Only x is taken from the anchor, so the text keeps its own height and depth.
        m_TextFX[Critical].transform.position = new Vector3(m_transFX.position.x, m_TextFX[Critical].transform.position.y, m_TextFX[Critical].transform.position.z);

        m_TextFX[Critical].AnimationManager.ResetAnimation();
        m_TextFX[Critical].AnimationManager.PlayAnimation(0f, 0);
    }

    /// <summary>
    /// 캐릭터 체인지 버튼 이벤트
    /// </summary>
	public void OnClick_CharChange ()
    {
        // 사운드
        Singleton<SoundManager>.Instance.UIClickSound();

        string strResult = string.Empty;

        // 쿨타임 체크
        if (Singleton<MyCharacter>.Instance.IsChangeCoolTime)
        {
            strResult = Helper.GetUIString("CharacterChange_CoolTime");
            UI.Panel_SysMsg.ShowMessage(strResult);
            return;
        }

        // 내 캐릭터 죽어있는지 체크
        BattleObject player = Singleton<ObjectManager>.Instance.CurrentPlayer;
        if (player == null || player.IsDead)
        {
            strResult = Helper.GetUIString("CharacterChange_DeadPlayer");
            UI.Panel_SysMsg.ShowMessage(strResult);
            return;
        }

        // 상대 캐릭터 죽어있는지 체크
        BattleObject enemy = Singleton<ObjectManager>.Instance.CurrentEnemy;
        if (enemy == null || enemy.IsDead)
        {
            strResult = Helper.GetUIString("CharacterChange_DeadEnemy");
            UI.Panel_SysMsg.ShowMessage(strResult);
            return;
        }

        // The dialog names the other character: from the Lexi slot it offers Sherin, from any
        // other slot Lexi.
        string strNextCharacter = "Lexi";
        if (Singleton<MyCharacter>.Instance.CurrentCharacterSlot == (int)GameDefine.e_CharacterSlot.Lexi)
        {
            strNextCharacter = "Sherin";
        }

        // Dialog 출력
        strResult = Helper.GetUIString("CharacterChange_Process");
        string strResultChange = Helper.GetAppendString(strResult, strNextCharacter);

        // If a dialog is already showing, the click ends here, without adding handlers or pausing
        // again.
        if (!UI.Panel_Dialog.IsShow())
        {
            UI.Panel_Dialog.SetInfo(string.Empty, strResultChange, false);
            UI.Panel_Dialog.AddOnClickEvent(0, OnOkCharacterChange);
            UI.Panel_Dialog.AddOnClickEvent(1, OnCancel);

            // The game stays paused while the player picks OK or Cancel.
            Singleton<GameManager>.Instance.PauseGame();
        }
    }
    public void OnOkCharacterChange()
    {
        // 사운드
        Singleton<SoundManager>.Instance.UIClickSound();

        // The same three checks run again at confirm time, so CharacterChange is called only if
        // the cooldown is off and both fighters still exist and are alive when OK is pressed.
        string strResult = string.Empty;

        // 쿨타임 체크
        if (Singleton<MyCharacter>.Instance.IsChangeCoolTime)
        {
            strResult = Helper.GetUIString("CharacterChange_CoolTime");
            UI.Panel_SysMsg.ShowMessage(strResult);
            return;
        }

        // 내 캐릭터 죽어있는지 체크
        BattleObject player = Singleton<ObjectManager>.Instance.CurrentPlayer;
        if (player == null || player.IsDead)
        {
            strResult = Helper.GetUIString("CharacterChange_DeadPlayer");
            UI.Panel_SysMsg.ShowMessage(strResult);
            return;
        }

        // 상대 캐릭터 죽어있는지 체크
        BattleObject enemy = Singleton<ObjectManager>.Instance.CurrentEnemy;
        if (enemy == null || enemy.IsDead)
        {
            strResult = Helper.GetUIString("CharacterChange_DeadEnemy");
            UI.Panel_SysMsg.ShowMessage(strResult);
            return;
        }

        Singleton<MyCharacter>.Instance.CharacterChange();
    }

    public void OnCancel()
    {
        // Cancel leaves the character as is and only calls PauseGame on the game manager.
        Singleton<GameManager>.Instance.PauseGame();
    }

	/// <summary>
	/// 캐릭터 체인지 가능 여부 설정
	/// </summary>
	public void SetCharChangeEnable(bool IsEnable)
	{
        // Outside the Battle scene the call does nothing. With IsEnable true, SetCharChangeButton
        // then recomputes both widgets, so the result can still be off, for example in the Lexi
        // slot with LastOpenSlot 0.
        if(Singleton<SceneLoadingManager>.Instance.CurrentSceneType == GameDefine.e_SceneType.Battle)
        {
            m_buttonPlayer.isEnabled = IsEnable;
            m_spriteChange.gameObject.SetActive(IsEnable);

            if(IsEnable)
                SetCharChangeButton();
        }
	}

    /// 캐릭터 체인지 버튼 이모티콘 출력 관련
    public void SetCharChangeButton()
    {
        // Both widgets are switched off before the scene check, so outside Battle the control
        // always ends up disabled.
        m_buttonPlayer.isEnabled = false;
        m_spriteChange.gameObject.SetActive(false);

        if(Singleton<SceneLoadingManager>.Instance.CurrentSceneType != GameDefine.e_SceneType.Battle)
            return;

        int currentSlot = Singleton<MyCharacter>.Instance.CurrentCharacterSlot;
        if (currentSlot == (int)GameDefine.e_CharacterSlot.Lexi)
        {
            // LastOpenSlot 0 keeps the button locked in the Lexi slot; any other value, or any
            // other current slot, enables it and refreshes the cooldown flag first.
            if (Singleton<MyCharacter>.Instance.LastOpenSlot == 0)
            {
                m_buttonPlayer.isEnabled = false;
            }
            else
            {
                m_buttonPlayer.isEnabled = true;
                // 쿨타임 체크
                Singleton<MyCharacter>.Instance.CheckIsChangeCoolTime();
            }
        }
        else
        {
            m_buttonPlayer.isEnabled = true;
            // 쿨타임 체크
            Singleton<MyCharacter>.Instance.CheckIsChangeCoolTime();
        }

        // The change sprite shows only when the button is enabled and no cooldown is running.
        if (m_buttonPlayer.isEnabled)
        {            
            if(!Singleton<MyCharacter>.Instance.IsChangeCoolTime)
                m_spriteChange.gameObject.SetActive(true);
        }
    }    

    // 캐릭터 쿨타임 시작
	public void StartCoolTime(float fTime)
	{
        // Stops every coroutine on this component, so a restarted cooldown does not run alongside
        // an older countdown writing the same widgets.
        StopAllCoroutines();
        StartCoroutine(Coroutine_CooltimeCharChange(fTime));
	}
	
    // 캐릭터 쿨타임 코루틴
    IEnumerator Coroutine_CooltimeCharChange(float fTime)
    {
        m_buttonPlayer.isEnabled = false;
        m_spriteCoolTime.gameObject.SetActive(true);
        m_spriteChange.gameObject.SetActive(false);

        // With fTime of 0 or less the loop never runs and the control unlocks on the same frame.
        float fTimer = fTime;

        while(fTimer > 0.0f)
        {
            // Counts down by the smoothed frame time and clamps at 0, so the final frame shows
            // 0.0s.
            fTimer -= Time.smoothDeltaTime;

            if (fTimer < 0.0f)
                fTimer = 0.0f;

            // Whole seconds from 1 upward (12.6 shows "13s"), one decimal below 1 (0.44 shows
            // "0.4s").
            if (fTimer >= 1.0f)
            {
                m_labelCoolTime.text = Helper.GetAppendString("{0}s", fTimer.ToString("0"));
            }
            else
            {
                m_labelCoolTime.text = Helper.GetAppendString("{0}s", fTimer.ToString("0.0"));                
            }

            // Fill is remaining seconds over 60, so 30 seconds left draws half the sprite.
            m_spriteCoolTime.fillAmount= fTimer / 60.0f;

            yield return null;
        }

        m_buttonPlayer.isEnabled = true;
        m_spriteCoolTime.gameObject.SetActive(false);
        m_spriteChange.gameObject.SetActive(true);
        // Clearing the shared flag is what lets OnClick_CharChange pass its cooldown check again.
        Singleton<MyCharacter>.Instance.SetIsChangeCoolTime(false);
    }
}
