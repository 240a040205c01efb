/*
 * Runs the pre-battle character preview screen: two name labels, each with left and right
 * set-selection arrows and a set-name caption, plus a rule caption and a battle button. Awake
 * fills fixed texts and caches per-character widgets into arrays where index 0 is Lexi and index 1
 * is Sherin. The owning scene calls SetCharButton and SetLabelPos to update arrows, captions and
 * label positions. The click handlers forward choices to CharacterScene and start the battle
 * either through the network ready handshake or a direct scene load.
 */
using UnityEngine;

public class Panel_CharPreview : MonoBehaviour
{
    private Transform thisTransform;
    /// <summary>
    /// Held as a GameObject because it is only toggled with SetActive.
    /// </summary>
    private GameObject m_buttonBattle;
    private UILabel    m_labelRule;

    /// <summary>
    /// Per-character arrays, slot 0 for Lexi and slot 1 for Sherin, filled in Awake from each name
    /// label's Info_Char child.
    /// </summary>
    private UIButton[] m_buttonCharL = new UIButton[2];
    private UIButton[] m_buttonCharR = new UIButton[2];
    private UILabel[] m_labelSetName = new UILabel[2];

    private UILabel[] m_labelChar     = new UILabel[2];

	private void  Awake()
	{
        thisTransform = transform;

        m_buttonBattle = Helper.FindChild(thisTransform, "Button_Battle").gameObject;

        UILabel label = Helper.GetFindChildrenComponent<UILabel>(m_buttonBattle.transform, "Label_ButtonBattle");
        if (label != null)
        {
            label.text = "COMBAT";
        }

        for (int i = 0; i < 2; ++i)
        {
            // Builds the child names Label_Char0 and Label_Char1.
            string strLabelCharName = Helper.GetAppendString("Label_Char{0}", i.ToString());

            m_labelChar[i]      = Helper.GetFindChildrenComponent<UILabel>(thisTransform, strLabelCharName);

            if (m_labelChar[i] != null)
            {
                if (i == 0)
                {
                    m_labelChar[i].text = "Lexi Dias";
                }
                else if (i == 1)
                {
                    m_labelChar[i].text = "Sherin Leonhardt";
                }
            }
            // Info_Char is looked up as a direct child of the name label, so its arrows and
            // caption move with the label when SetLabelPos places it.
            Transform Info_Char = m_labelChar[i].transform.FindChild("Info_Char");

            if (Info_Char != null)
            {
                m_buttonCharL[i] = Helper.GetFindChildrenComponent<UIButton>(Info_Char, "Button_Left");
                m_buttonCharR[i] = Helper.GetFindChildrenComponent<UIButton>(Info_Char, "Button_Right");
                m_labelSetName[i]  = Helper.GetFindChildrenComponent<UILabel>(Info_Char, "Label_Desc");
            }
        }

        m_labelRule = Helper.GetFindChildrenComponent<UILabel>(thisTransform, "Label_Rule");

        if (m_labelRule != null)
        {
            // With LastOpenSlot 1 the rule caption is hidden; any other value shows the unlock
            // explanation text.
            if (Singleton<MyCharacter>.Instance.LastOpenSlot == 1)
            {
                m_labelRule.gameObject.SetActive(false);
            }
            else
            {
                m_labelRule.text = Helper.GetUIString("Charcter_Open_Explain");
            }
        }
	}

    /// <summary>
    /// 배틀 버튼 On / OFF
    /// </summary>
    public void SetBattleButtonOnOff(bool IsOn)
    {
        m_buttonBattle.SetActive(IsOn);
    }

	/// <summary>
	/// 해당 캐릭터를 선택할수 있는지 여부
	/// </summary>
	public void SetCharButton(ObjectDefine.e_PlayerType PlayerType, bool IsLeftOn, bool IsRightOn, ObjectDefine.e_ObjectSetType SetType)
	{
        // This default caption stays for any set type outside Set_1 to Set_10; those ten map to
        // the keys Char_Set_A through Char_Set_J.
        string strKR = Helper.GetUIString("Char_Set_Defalut");

        switch (SetType)
        {
            case ObjectDefine.e_ObjectSetType.Set_1:    strKR = Helper.GetUIString("Char_Set_A");  break;
            case ObjectDefine.e_ObjectSetType.Set_2:    strKR = Helper.GetUIString("Char_Set_B");  break;
            case ObjectDefine.e_ObjectSetType.Set_3:    strKR = Helper.GetUIString("Char_Set_C");  break;
            case ObjectDefine.e_ObjectSetType.Set_4:    strKR = Helper.GetUIString("Char_Set_D");  break;
            case ObjectDefine.e_ObjectSetType.Set_5:    strKR = Helper.GetUIString("Char_Set_E");  break;
            case ObjectDefine.e_ObjectSetType.Set_6:    strKR = Helper.GetUIString("Char_Set_F");  break;
            case ObjectDefine.e_ObjectSetType.Set_7:    strKR = Helper.GetUIString("Char_Set_G");  break;
            case ObjectDefine.e_ObjectSetType.Set_8:    strKR = Helper.GetUIString("Char_Set_H");  break;
            case ObjectDefine.e_ObjectSetType.Set_9:    strKR = Helper.GetUIString("Char_Set_I");  break;
            case ObjectDefine.e_ObjectSetType.Set_10:   strKR = Helper.GetUIString("Char_Set_J");  break;
        }
		// Lexi writes to slot 0 and Sherin to slot 1; any other player type leaves the screen
		// unchanged.
		if (PlayerType == ObjectDefine.e_PlayerType.Lexi)
		{
			m_buttonCharL[0].gameObject.SetActive(IsLeftOn);
			m_buttonCharR[0].gameObject.SetActive(IsRightOn);
            m_labelSetName[0].text = strKR;
		}
		else if(PlayerType == ObjectDefine.e_PlayerType.Sherin)
		{
			m_buttonCharL[1].gameObject.SetActive(IsLeftOn);
			m_buttonCharR[1].gameObject.SetActive(IsRightOn);
            m_labelSetName[1].text = strKR;
		}
	}

	/// <summary>
	/// 캐릭터 이름 위치 설정
	/// </summary>
	public void SetLabelPos(bool IsLeft, Vector3 Pos)
	{
        // Pos is treated as a viewport coordinate and converted to a world point before the label
        // is placed.
        Vector3 v3ViewPoint = Helper.GetViewportToWorldPoint(Pos);

		if (IsLeft)
		{
			m_labelChar[0].transform.position = new Vector3(v3ViewPoint.x, v3ViewPoint.y, v3ViewPoint.z);
		}
		else
		{
            // The right-hand label is raised 0.36 world units on y; the left one sits exactly on
            // the point.
            m_labelChar[1].transform.position = new Vector3(v3ViewPoint.x, v3ViewPoint.y + 0.36f, v3ViewPoint.z);
		}
	}

    #region 유니티 이벤트 함수

    /// <summary>
    /// 배틀 수행
    /// </summary>
    public void OnClick_BattleButton()
    {        
        // 사운드
        Singleton<SoundManager>.Instance.UIClickSound();

        // 서버가 연결되있다면..
        if (NetworkManager.IsConnectServer)
        {
            // 배틀 수행전 서버랑 레디 주고받기
            Singleton<NetworkManager>.Instance.Send_PvpReadyStatus();
        }
        else
        {
            // Without a server connection the battle scene loads right away; when connected, this
            // handler only sends the ready status and loads nothing itself.
            Singleton<SceneLoadingManager>.Instance.LoadScene(GameDefine.e_SceneType.Battle);
        }        
    }

    /// <summary>
    /// 로컬 캐릭터 선택
    /// </summary>
	public void OnClick_Char0Left ()
    {
        // Clicks are ignored while the nickname panel is open; a null panel counts as closed.
        if (UI.Panel_NickName != null)
        {
            if (UI.Panel_NickName.gameObject.activeSelf)
            {
                return;
            }
        }

        // 사운드
        Singleton<SoundManager>.Instance.UIClickSound();

        // The bool gives the direction, false from the left arrow and true from the right, for
        // Lexi's set.
        Singleton<CharacterScene>.Instance.ChangeCharacter(ObjectDefine.e_PlayerType.Lexi, false);
    }
    public void OnClick_Char0Right()
    {
        if (UI.Panel_NickName != null)
        {
            if (UI.Panel_NickName.gameObject.activeSelf)
            {
                return;
            }
        }

        // 사운드
        Singleton<SoundManager>.Instance.UIClickSound();

        Singleton<CharacterScene>.Instance.ChangeCharacter(ObjectDefine.e_PlayerType.Lexi, true);
    }

    /// <summary>
    /// 적 캐릭터 선택
    /// </summary>
    public void OnClick_Char1Left()
    {
        if (UI.Panel_NickName != null)
        {
            if (UI.Panel_NickName.gameObject.activeSelf)
            {
                return;
            }
        }

        // 사운드
        Singleton<SoundManager>.Instance.UIClickSound();

        // Same pair as the Lexi handlers, but for Sherin in slot 1.
        Singleton<CharacterScene>.Instance.ChangeCharacter(ObjectDefine.e_PlayerType.Sherin, false);
    }

    public void OnClick_Char1Right()
    {
        if (UI.Panel_NickName != null)
        {
            if (UI.Panel_NickName.gameObject.activeSelf)
            {
                return;
            }
        }

        // 사운드
        Singleton<SoundManager>.Instance.UIClickSound();

        Singleton<CharacterScene>.Instance.ChangeCharacter(ObjectDefine.e_PlayerType.Sherin, true);
    }
    #endregion
}
