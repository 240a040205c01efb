/*
 * Drives the battle menu bar. Awake finds each button, localizes its label, and hides every alert
 * and plus badge. SetSceneType then decides which buttons are visible and refreshes their enabled
 * and badge state from the account, inventory, achievement and ad-reward singletons. Click
 * handlers play the UI click sound and open the matching popup, or send a server request when
 * connected. Leaving a hard-core or PvP scene goes through a confirmation dialog whose OK calls
 * OnOkExit, which stops AI and either reloads the battle scene or sends a match-end message.
 */
using UnityEngine;
using System.Collections.Generic;

public class Menu_UI : MonoBehaviour
{
    Transform thisTransform;
    UIButton m_buttonShop;
    UIButton m_buttonInven;
    UIButton m_buttonCombo;
    UIButton m_buttonMisson;
    UIButton m_buttonPvp;
    UIButton m_buttonChar;
    UIButton m_buttonHardcore;
    UIButton m_buttonTimeleap;
    UIButton m_buttonOption;
    UIButton m_buttonNotify;
    UIButton m_buttonExit;
    UIButton m_buttonChat;
    /// <summary>
    /// Alert sprites mark something new behind a button; the plus sprites mark the inventory after
    /// an item absorb effect and an available hard-core ticket.
    /// </summary>
    UISprite m_spriteAlertMission;
    UISprite m_spriteAlertCombo;
    UISprite m_spriteAlertChar;
    UISprite m_spriteAlertShop;
    UISprite m_spriteAlertInven;
    UISprite m_spritePlusInven;
    UISprite m_spritePlusHardcore;
    /// <summary>
    /// One label per mission shown on the Mission button; SetAchievement fills at most these three.
    /// </summary>
    UILabel[] m_labelMission = new UILabel[3];


    void Awake()
    {
        thisTransform = transform;

        UIPanel panel = Helper.GetFindChildComponent<UIPanel>(thisTransform, "Panel_BattleMenu");

        m_buttonShop = Helper.GetFindChildComponent<UIButton>(panel.transform, "Button_Shop");
        UILabel label = Helper.GetFindChildComponent<UILabel>(m_buttonShop.transform, "Label");
        label.text = Helper.GetUIString("Menu_shop");
        m_spriteAlertShop = Helper.GetFindChildComponent<UISprite>(m_buttonShop.transform, "Sprite_Alert");

        m_buttonInven = Helper.GetFindChildComponent<UIButton>(panel.transform, "Button_Inventory");
        label = Helper.GetFindChildComponent<UILabel>(m_buttonInven.transform, "Label");
        label.text = Helper.GetUIString("Menu_inventory");
        m_spriteAlertInven = Helper.GetFindChildComponent<UISprite>(m_buttonInven.transform, "Sprite_Alert");
        m_spritePlusInven = Helper.GetFindChildComponent<UISprite>(m_buttonInven.transform, "Sprite_Plus");

        m_buttonCombo = Helper.GetFindChildComponent<UIButton>(panel.transform, "Button_Combo");
        label = Helper.GetFindChildComponent<UILabel>(m_buttonCombo.transform, "Label");
        label.text = Helper.GetUIString("Menu_combo");
        m_spriteAlertCombo = Helper.GetFindChildComponent<UISprite>(m_buttonCombo.transform, "Sprite_Alert");

        m_buttonPvp = Helper.GetFindChildComponent<UIButton>(panel.transform, "Button_Pvp");
        label = Helper.GetFindChildComponent<UILabel>(m_buttonPvp.transform, "Label");
        label.text = Helper.GetUIString("Menu_pvp");

        m_buttonChat = Helper.GetFindChildComponent<UIButton>(panel.transform, "Button_Chat");
        label = Helper.GetFindChildComponent<UILabel>(m_buttonChat.transform, "Label");
        label.text = Helper.GetUIString("Menu_pvp");

        m_buttonChar = Helper.GetFindChildComponent<UIButton>(panel.transform, "Button_Character");
        label = Helper.GetFindChildComponent<UILabel>(m_buttonChar.transform, "Label");
        label.text = Helper.GetUIString("Menu_character");
        m_spriteAlertChar = Helper.GetFindChildComponent<UISprite>(m_buttonChar.transform, "Sprite_Alert");

        m_buttonHardcore = Helper.GetFindChildComponent<UIButton>(panel.transform, "Button_HardCore");
        label = Helper.GetFindChildComponent<UILabel>(m_buttonHardcore.transform, "Label");
        label.text = Helper.GetUIString("Menu_hardcore");
        m_spritePlusHardcore = Helper.GetFindChildComponent<UISprite>(m_buttonHardcore.transform, "Sprite_Plus");

        m_buttonTimeleap = Helper.GetFindChildComponent<UIButton>(panel.transform, "Button_Timeleap");
        label = Helper.GetFindChildComponent<UILabel>(m_buttonTimeleap.transform, "Label");
        label.text = Helper.GetUIString("Menu_timeleap");

        m_buttonOption = Helper.GetFindChildComponent<UIButton>(panel.transform, "Button_Option");
        label = Helper.GetFindChildComponent<UILabel>(m_buttonOption.transform, "Label");
        label.text = Helper.GetUIString("Menu_option");

        m_buttonNotify = Helper.GetFindChildComponent<UIButton>(panel.transform, "Button_Notify");
        label = Helper.GetFindChildComponent<UILabel>(m_buttonNotify.transform, "Label");
        label.text = Helper.GetUIString("Menu_notify");

        m_buttonExit = Helper.GetFindChildComponent<UIButton>(panel.transform, "Button_Exit");
        label = Helper.GetFindChildComponent<UILabel>(m_buttonExit.transform, "Label");
        label.text = Helper.GetUIString("Menu_exit");

        m_buttonMisson = Helper.GetFindChildComponent<UIButton>(panel.transform, "Button_Mission");
        label = Helper.GetFindChildComponent<UILabel>(m_buttonMisson.transform, "Label");
        label.text = Helper.GetUIString("Menu_Mission");
        m_spriteAlertMission = Helper.GetFindChildComponent<UISprite>(m_buttonMisson.transform, "Sprite_Alert");

        // Looks up Label_Mission0 to Label_Mission2 and clears them, so a slot shows nothing until
        // SetAchievement writes it.
        for (int i = 0; i < 3; i++)
        {
            string strLabel = Helper.GetAppendString("Label_Mission{0}", i.ToString());
            m_labelMission[i] = Helper.GetFindChildComponent<UILabel>(m_buttonMisson.transform, strLabel);
            m_labelMission[i].text = string.Empty;
        }

        // All badges start hidden and Timeleap starts disabled; SetSceneType and the Set methods
        // turn them on later from the current game state.
        m_spriteAlertChar.gameObject.SetActive(false);
        m_spriteAlertCombo.gameObject.SetActive(false);
        m_spriteAlertShop.gameObject.SetActive(false);
        m_spriteAlertInven.gameObject.SetActive(false);
        m_spriteAlertMission.gameObject.SetActive(false);
        m_spritePlusHardcore.gameObject.SetActive(false);
        m_spritePlusInven.gameObject.SetActive(false);
        m_buttonTimeleap.isEnabled = false;
    }

    void OnDestroy()
    {
        StopAllCoroutines();
    }

    public void SetSceneType(GameDefine.e_SceneType SceneType)
    {
        // Runs for every scene type and before the visibility switch, so the shop alert is
        // refreshed even while the shop button is hidden.
        SetAlertShop(SceneType);

        // In the Battle scene every menu button except Exit is shown; in any other scene all of
        // them are hidden and only Exit is shown.
        bool bConnect = (SceneType == GameDefine.e_SceneType.Battle);

        m_buttonShop.gameObject.SetActive(bConnect);
        m_buttonInven.gameObject.SetActive(bConnect);
        m_buttonPvp.gameObject.SetActive(bConnect);
        m_buttonChar.gameObject.SetActive(bConnect);
        m_buttonHardcore.gameObject.SetActive(bConnect);
        m_buttonTimeleap.gameObject.SetActive(bConnect);
        m_buttonOption.gameObject.SetActive(bConnect);
        m_buttonNotify.gameObject.SetActive(bConnect);
        m_buttonMisson.gameObject.SetActive(bConnect);
        m_buttonExit.gameObject.SetActive(!bConnect);
        m_buttonChat.gameObject.SetActive(bConnect);

        // The refresh calls run only when the buttons are visible; within SetEnableHardCore the
        // enabled state must be set before its own SetAlertHardCore call reads it.
        if (bConnect)
        {
            SetNotifyButton();
            SetEnableTimeleap();
            SetAchievement();
            SetEnableHardCore();
        }
    }

	public void SetEnableTimeleap()
	{
		// Timeleap is usable only when the normal battle info reports rebirth as enabled.
		if(Singleton<MyAccount>.Instance.BattleNormalInfo.IsEnableRebirth)
		{
			m_buttonTimeleap.isEnabled = true;
		}
		else
		{
			m_buttonTimeleap.isEnabled = false;
		}
	}

    public void SetEnableHardCore()
    {
        ObjectDefine.BaseCharacterInfo BaseInfo = Singleton<MyCharacter>.Instance.GetInfo((int)ObjectDefine.e_CharacterType.Player);
        // With no player info, the button keeps whatever enabled and badge state it had.
        if (null == BaseInfo)
            return;

        // Level 5 is the threshold: a level 4 player gets a disabled button and a level 5 player
        // an enabled one.
        if (BaseInfo.Level < 5)
        {
            m_buttonHardcore.isEnabled = false;
        }
        else
        {
            m_buttonHardcore.isEnabled = true;
        }

        // Called after the enabled state is set, because SetAlertHardCore shows the plus badge
        // only on an enabled button.
        SetAlertHardCore();
    }

	public void OnClick_Timeleap()
	{
		Singleton<SoundManager>.Instance.UIClickSound();
		UI.BattlePopup.SetActiveTimeleap();
	}

    public void OnClick_CharacterInfo()
    {
        Singleton<SoundManager>.Instance.UIClickSound();

        UI.Character.Popup();
    }

    public void OnClick_Combo()
    {
        Singleton<SoundManager>.Instance.UIClickSound();

        UI.ComboTree.Popup();
        SetAlertCombo(false);
    }

    public void OnClick_Shop()
    {
        Singleton<SoundManager>.Instance.UIClickSound();

        // Does nothing when the Shop scene is already current.
        if (GameDefine.e_SceneType.Shop == Singleton<SceneLoadingManager>.Instance.CurrentSceneType)
            return;

        float time1 = Singleton<AdRewardInfo>.Instance.GetRemainTime(AdRewardInfo.e_Type.Gold);
        float time2 = Singleton<AdRewardInfo>.Instance.GetRemainTime(AdRewardInfo.e_Type.Powder);

        // The Equipment tab opens only when both the gold and the powder ad rewards still have
        // time remaining. If either timer is at zero or below, the Misc tab opens; this is the
        // same condition that shows the shop alert in SetAlertShop.
        if (time1 > 0 && time2 > 0)
            UI.ShopUI.Popup(ShopDefine.e_ShopMenuType.Equipment);
        else
            UI.ShopUI.Popup(ShopDefine.e_ShopMenuType.Misc);
    }

    public void OnClick_Inventory()
    {
        Singleton<SoundManager>.Instance.UIClickSound();

        UI.EquipInven.Popup();
        // Clearing the inventory alert flag before SetAlertInven makes that call hide the
        // inventory alert sprite.
        Singleton<MyInventory>.Instance.IsAlert = false;
        SetAlertInven();
        Singleton<MyInventory>.Instance.StopCheckCompleteItem();

        // Hides the plus badge that AddMenuEffect schedules through SetPlusInven.
        m_spritePlusInven.gameObject.SetActive(false);
    }

    public void OnClick_Pvp()
    {
        Singleton<SoundManager>.Instance.UIClickSound();

        // When connected, the PvP window is requested from the server in normal mode; offline, the
        // local popup opens directly.
        if(NetworkManager.IsConnectServer)
        {
            Singleton<NetworkManager>.Instance.Send_PvpOpen((int)ObjectDefine.e_EnterPvp.Normal);
        }
        else
        {
            UI.BattlePopup.SetActivePvp();
        }
    }

    public void OnClick_Chat()
    {
        Singleton<SoundManager>.Instance.UIClickSound();

        // Reaches the chat button's alert sprite by path, since no field holds it.
        GameObject obj = transform.FindChild("Panel_BattleMenu/Button_Chat/").FindChild("Sprite_Alert").gameObject;
        obj.SetActive(false);

        UI.BattlePopup.SetActiveChat();
    }

	public void OnClick_Option()
	{
		Singleton<SoundManager>.Instance.UIClickSound();

        // Checks that the popup exists before using it, unlike the Timeleap, PvP and hard-core
        // handlers.
        if (null != UI.BattlePopup)
            UI.BattlePopup.SetActiveOption();
	}

    public void OnClick_HardCore()
    {
        Singleton<SoundManager>.Instance.UIClickSound();

        UI.BattlePopup.SetActiveHardCore();
        // Clears the ticket flag so that the following SetAlertHardCore hides the plus badge.
        Singleton<MyAccount>.Instance.IsHardCoreTicketAlert = false;
        SetAlertHardCore();
    }

	public void OnClick_Notify()
	{
		Singleton<SoundManager>.Instance.UIClickSound();

		GLink.sharedInstance().setWidgetStartPosition(false, 60);
		GLink.sharedInstance().executeHome();
	}

    public void OnClick_Exit()
    {
        Singleton<SoundManager>.Instance.UIClickSound();

        GameDefine.e_SceneType SceneType = Singleton<SceneLoadingManager>.Instance.CurrentSceneType;

        // Hard-core and PvP scenes ask for confirmation and register OnOkExit on dialog button 0;
        // other scenes return to the Battle scene at once.
        if (SceneType == GameDefine.e_SceneType.Battle_HardCore)
        {
            string str = Helper.GetUIString("HardCore_Exit");
            UI.Panel_Dialog.SetInfo(string.Empty, str, false);
            UI.Panel_Dialog.AddOnClickEvent(0, OnOkExit);
            
        }
        else if (SceneType == GameDefine.e_SceneType.Pvp)
        {
            string str = Helper.GetUIString("Pvp_Exit");
            UI.Panel_Dialog.SetInfo(string.Empty, str, false);
            UI.Panel_Dialog.AddOnClickEvent(0, OnOkExit);
        }
        else
        {
            // The character info scene hides its player model before the scene change.
            if ((SceneType == GameDefine.e_SceneType.CharacterInfo))
            {
                Singleton<CharacterInfoScene>.Instance.ShowPlayer(false);
            }
            Singleton<SceneLoadingManager>.Instance.LoadScene(GameDefine.e_SceneType.Battle);
        }
    }


    public void OnOkExit()
    {
        Singleton<SoundManager>.Instance.UIClickSound();

        //AI 중지
        Singleton<ObjectManager>.Instance.CurrentPlayer.SetAIState(AIDefine.e_AIState.None);
        
        // Only the enemy is null-checked before its AI is cleared; the player's AI is cleared
        // unconditionally above.
        if(null != Singleton<ObjectManager>.Instance.CurrentEnemy)
            Singleton<ObjectManager>.Instance.CurrentEnemy.SetAIState(AIDefine.e_AIState.None);
        
        // Offline, exiting reloads the Battle scene directly. Online, only an end message may be
        // sent and no scene is loaded here.
        if(NetworkManager.IsConnectServer == false)
        {
            Singleton<SceneLoadingManager>.Instance.LoadScene(GameDefine.e_SceneType.Battle);
        }
        else
        {
            GameDefine.e_SceneType SceneType = Singleton<SceneLoadingManager>.Instance.CurrentSceneType;
            if (SceneType == GameDefine.e_SceneType.Battle_HardCore)
            {
                // The end message is skipped once the result popup is active. While connected in
                // any scene other than hard-core or PvP, nothing is sent at all.
                if (false == UI.BattlePopup.IsActiveResult)
                    Singleton<NetworkManager>.Instance.Send_HardCoreEnd();
            }
            else if (SceneType == GameDefine.e_SceneType.Pvp)
            {
                if (false == UI.BattlePopup.IsActiveResult)
                    Singleton<NetworkManager>.Instance.Send_PvpEnd(false);
            }
        }
    }

    public void OnClick_Mission()
    {
        Singleton<SoundManager>.Instance.UIClickSound();

        if (null != UI.BattlePopup)
            UI.BattlePopup.SetActiveAchievement();
    }

    public void SetAlertShop(GameDefine.e_SceneType SceneType)
    {
        float time1 = Singleton<AdRewardInfo>.Instance.GetRemainTime(AdRewardInfo.e_Type.Gold);
        float time2 = Singleton<AdRewardInfo>.Instance.GetRemainTime(AdRewardInfo.e_Type.Powder);

        // The alert shows when either the gold or the powder ad reward has no time left; for
        // example, remaining times of 30 and 0 show it.
        if (time1 > 0 && time2 > 0)
            m_spriteAlertShop.gameObject.SetActive(false);
        else
            m_spriteAlertShop.gameObject.SetActive(true);
    }

    public void SetAlertCombo(bool bAlert)
    {
        m_spriteAlertCombo.gameObject.SetActive(bAlert);
    }

    public void SetAlertChar()
    {
        if (Singleton<MyInventory>.Instance.IsAlert)
            m_spriteAlertChar.gameObject.SetActive(true);
        else
            m_spriteAlertChar.gameObject.SetActive(false);
    }

    public void SetAlertInven()
    {
        if (Singleton<MyInventory>.Instance.IsAlert)
            m_spriteAlertInven.gameObject.SetActive(true);
        else
            m_spriteAlertInven.gameObject.SetActive(false);
    }

    public void SetAlertHardCore()
    {
        // Starts hidden and is shown only when the button is enabled and the account's hard-core
        // ticket flag is set.
        m_spritePlusHardcore.gameObject.SetActive(false);

        if (m_buttonHardcore.isEnabled)
        {
            bool bAlert = false;
            if(true == Singleton<MyAccount>.Instance.IsHardCoreTicketAlert)
            {
                bAlert = true;
            }

            if (bAlert)
                m_spritePlusHardcore.gameObject.SetActive(true);
        }
    }

    public void SetNotifyButton()
    {
        // The notify button is shown only when the game language is Korean.
        if (GameOption.eLanguage != GameOption.e_Language.Kor)
        {
            m_buttonNotify.gameObject.SetActive(false);
        }
        else
        {
            m_buttonNotify.gameObject.SetActive(true);
        }
    }

    public void AddMenuEffect(GameDefine.e_DropItemType Type)
    {
        string strEffect = string.Empty;

        // Only weapon, armor and accessory drops pick an effect; any other type passes an empty
        // effect name.
        switch (Type)
        {
            case GameDefine.e_DropItemType.DropItem_Weapon:
                strEffect = "UiFx_Absorb_S";
                break;
            case GameDefine.e_DropItemType.DropItem_Armor:
                strEffect = "UiFx_Absorb_I";
                break;
            case GameDefine.e_DropItemType.DropItem_Acc:
                strEffect = "UiFx_Absorb_A";
                break;
        }

        Singleton<EffectManager>.Instance.PlayUIEffect(strEffect, thisTransform);
        // Invoke calls SetPlusInven by name one second later, so renaming that method breaks the
        // badge.
        Invoke("SetPlusInven", 1.0f);
    }

    public void PlayItemGradeEffect(int Grade)
    {
        // Grades other than Sun, Sky and Star play no effect.
        switch(Grade)
        {
            case (int)DBDefine.e_Grade.Sun:
                Singleton<EffectManager>.Instance.PlayUIEffect("UiFx_Star5_Fx", transform);
                break;
            case (int)DBDefine.e_Grade.Sky:
                Singleton<EffectManager>.Instance.PlayUIEffect("UiFx_Star6_Fx", transform);
                break;
            case (int)DBDefine.e_Grade.Star:
                Singleton<EffectManager>.Instance.PlayUIEffect("UiFx_Star7_Fx", transform);
                break;
        }
    }

    public void SetBasicDaily()
    {
        Singleton<NetworkManager>.Instance.Send_BasicDaily();
    }

    public void SetAdvanceDaily()
    {
        Singleton<NetworkManager>.Instance.Send_AdvanceDaily();
    }

    public void SetPlusInven()
    {
        m_spritePlusInven.gameObject.SetActive(true);
    }

    public void SetAchievement()
    {
        List<int> Keylist = Singleton<MyAchievementInfo>.Instance.GetNormalList();

        int ix = 0;

        foreach( var key in Keylist )
        {
            // The loop stops once all three labels are filled; the ix == 3 check below does the
            // same right after a write.
            if (ix >= m_labelMission.Length)
                break;

            AchievementStatusInfo StatusInfo = Singleton<MyAchievementInfo>.Instance.GetInfo(key);

            // A key with no status info or no table info still uses up a slot. For keys a, b and c
            // where b has no info, labels 0 and 2 are written and label 1 keeps its previous text.
            if( null == StatusInfo )
            {
                ++ix;
                continue;
            }

            DBDefine.AchievementInfo DBInfo = Singleton<TableManager>.Instance.GetAchievementInfo(key);

            if( null == DBInfo )
            {
                ++ix;
                continue;
            }

            // Writes the description followed by the current and max counts with thousands
            // separators, for example "desc 1,250/5,000".
            m_labelMission[ix].text = Helper.GetAppendString("{0} {1}/{2}", DBInfo.strDesc, StatusInfo.CurCount.ToString("#,##0"), StatusInfo.MaxCount.ToString("#,##0"));
            ++ix;

            if (ix == 3)
                break;
        }

        // The mission alert is refreshed each time the labels are.
        SetAchievementAlert();
    }

    private void SetAchievementAlert()
    {
        List<int> RewardableList = Singleton<MyAchievementInfo>.Instance.GetRewardList();

        // The mission alert shows whenever at least one achievement has a reward to collect.
        if(RewardableList.Count > 0)
        {
            m_spriteAlertMission.gameObject.SetActive(true);
        }
        else
        {
            m_spriteAlertMission.gameObject.SetActive(false);
        }
    }
}
