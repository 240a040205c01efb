/*
 * Options popup. Awake finds every label, slider and button by fixed child names, fills the labels
 * with localized strings and hides both sign-in check marks. SetInfo copies the current GameOption
 * values into the sliders and their 0–100 labels, then calls the four Change methods. Each Change
 * method marks the chosen button of its group by switching its normal sprite between a selected
 * and an unselected name. Handlers write the new value to GameOption first and then redraw that
 * group, so the highlight is read back from GameOption and not kept in the panel.
 */
using UnityEngine;

public class Panel_Option : MonoBehaviour
{
    Transform thisTransform = null;

    UISlider m_sliderBgm = null;
    UILabel m_labelBgmValue = null;

    UISlider m_sliderEffSound = null;
    UILabel m_labelEffSoundValue = null;

    UIButton m_buttonBlurOn = null;
    UIButton m_buttonBlurOff = null;

    UIButton m_buttonSU60 = null;
    UIButton m_buttonSU45 = null;
    UIButton m_buttonSU30 = null;
    UIButton m_buttonSU24 = null;

    UIButton m_buttonKor = null;
    UIButton m_buttonEng = null;
    UIButton m_buttonChi = null;
    UIButton m_buttonJpn = null;

    UIButton m_buttonGoogle = null;
    UIButton m_buttonFacebook = null;

    UISprite m_spriteGoogleSelect = null;
    UISprite m_spriteFacebookSelect = null;

    /// <summary>
    /// Sprite names for highlighted and plain buttons. They stay empty until the end of Awake, so
    /// the Change methods have to run after Awake.
    /// </summary>
    string m_strSelect = string.Empty;
    string m_strUnSelect = string.Empty;

    private void Awake()
    {
        thisTransform = transform;

        // Label
        UILabel labelTitle = Helper.GetFindChildComponent<UILabel>(thisTransform, "Label_Title");
        UILabel labelBgm = Helper.GetFindChildComponent<UILabel>(thisTransform, "Label_Bgm");
        UILabel labelEffectSound = Helper.GetFindChildComponent<UILabel>(thisTransform, "Label_EffectSound");
        UILabel labelBlur = Helper.GetFindChildComponent<UILabel>(thisTransform, "Label_Blur");
        UILabel labelScreenUpdate = Helper.GetFindChildComponent<UILabel>(thisTransform, "Label_ScreenUpdate");
        UILabel labelLanguage = Helper.GetFindChildComponent<UILabel>(thisTransform, "Label_Language");
        UILabel labelGameExit = Helper.GetFindChildComponent<UILabel>(thisTransform, "Label_GameExit");
        UILabel labelCoupon = Helper.GetFindChildComponent<UILabel>(thisTransform, "Label_Coupon");
        UILabel labelCancel = Helper.GetFindChildComponent<UILabel>(thisTransform, "Label_Cancel");
        UILabel labelAlert = Helper.GetFindChildComponent<UILabel>(thisTransform, "Label_Alert");
        UILabel labelUid = Helper.GetFindChildComponent<UILabel>(thisTransform, "Label_UID");
        // The UID label is filled only once, in Awake, so a later change to UserUID does not
        // appear on this object.
        labelUid.text = Helper.GetAppendString("ID : {0}", Singleton<MyAccount>.Instance.UserUID);

        // Sliders and value labels are looked up under their caption labels, not the panel root,
        // so each caption needs children named Slider_Value and Label_Value.
        m_sliderBgm = Helper.GetFindChildComponent<UISlider>(labelBgm.transform, "Slider_Value");
        m_labelBgmValue = Helper.GetFindChildComponent<UILabel>(labelBgm.transform, "Label_Value");
        m_sliderEffSound = Helper.GetFindChildComponent<UISlider>(labelEffectSound.transform, "Slider_Value");
        m_labelEffSoundValue = Helper.GetFindChildComponent<UILabel>(labelEffectSound.transform, "Label_Value");

        m_buttonBlurOn = Helper.GetFindChildComponent<UIButton>(labelBlur.transform, "Button_BlurOn");
        // Each option button's caption is a child named Label, and every lookup below depends on
        // that name.
        UILabel labelBlurOn = Helper.GetFindChildComponent<UILabel>(m_buttonBlurOn.transform, "Label");
        m_buttonBlurOff = Helper.GetFindChildComponent<UIButton>(labelBlur.transform, "Button_BlurOff");
        UILabel labelBlurOff = Helper.GetFindChildComponent<UILabel>(m_buttonBlurOff.transform, "Label");

        m_buttonSU60 = Helper.GetFindChildComponent<UIButton>(labelScreenUpdate.transform, "Button_60");
        UILabel lSU60 = Helper.GetFindChildComponent<UILabel>(m_buttonSU60.transform, "Label");
        m_buttonSU45 = Helper.GetFindChildComponent<UIButton>(labelScreenUpdate.transform, "Button_45");
        UILabel lSU45 = Helper.GetFindChildComponent<UILabel>(m_buttonSU45.transform, "Label");
        m_buttonSU30 = Helper.GetFindChildComponent<UIButton>(labelScreenUpdate.transform, "Button_30");
        UILabel lSU30 = Helper.GetFindChildComponent<UILabel>(m_buttonSU30.transform, "Label");
        m_buttonSU24 = Helper.GetFindChildComponent<UIButton>(labelScreenUpdate.transform, "Button_24");
        UILabel lSU24 = Helper.GetFindChildComponent<UILabel>(m_buttonSU24.transform, "Label");

        m_buttonKor = Helper.GetFindChildComponent<UIButton>(labelLanguage.transform, "Button_Kor");
        UILabel labelKor = Helper.GetFindChildComponent<UILabel>(m_buttonKor.transform, "Label");
        m_buttonEng = Helper.GetFindChildComponent<UIButton>(labelLanguage.transform, "Button_Eng");
        UILabel labelEng = Helper.GetFindChildComponent<UILabel>(m_buttonEng.transform, "Label");
        m_buttonChi = Helper.GetFindChildComponent<UIButton>(labelLanguage.transform, "Button_China");
        UILabel labelChi = Helper.GetFindChildComponent<UILabel>(m_buttonChi.transform, "Label");
        m_buttonJpn = Helper.GetFindChildComponent<UIButton>(labelLanguage.transform, "Button_Jpn");
        UILabel labelJpn = Helper.GetFindChildComponent<UILabel>(m_buttonJpn.transform, "Label");

        UILabel labelSns = Helper.GetFindChildComponent<UILabel>(thisTransform, "Label_Sns");
        m_buttonGoogle = Helper.GetFindChildComponent<UIButton>(labelSns.transform, "Button_Google");
        m_spriteGoogleSelect = Helper.GetFindChildComponent<UISprite>(m_buttonGoogle.transform, "Sprite_Select");
        m_buttonFacebook = Helper.GetFindChildComponent<UIButton>(labelSns.transform, "Button_Facebook");
        m_spriteFacebookSelect = Helper.GetFindChildComponent<UISprite>(m_buttonFacebook.transform, "Sprite_Select");

        // tempButton is reused for three buttons because only their labels are kept.
        UIButton tempButton = Helper.GetFindChildComponent<UIButton>(thisTransform, "Button_GameExit");
        UILabel labelGame = Helper.GetFindChildComponent<UILabel>(tempButton.transform, "Label");
        tempButton = Helper.GetFindChildComponent<UIButton>(thisTransform, "Button_Coupon");
        UILabel labelBtnCoupon = Helper.GetFindChildComponent<UILabel>(tempButton.transform, "Label");
        tempButton = Helper.GetFindChildComponent<UIButton>(thisTransform, "Button_Cancel");
        UILabel labelBtnCancel = Helper.GetFindChildComponent<UILabel>(tempButton.transform, "Label");

        labelTitle.text = Helper.GetUIString("Option_Title");
        labelBgm.text = Helper.GetUIString("Option_Bgm");
        labelEffectSound.text = Helper.GetUIString("Option_EffectSound");
        labelBlur.text = Helper.GetUIString("Option_Blur");
        labelScreenUpdate.text = Helper.GetUIString("Option_ScreenUpdate");
        labelLanguage.text = Helper.GetUIString("Option_Language");
        labelSns.text = Helper.GetUIString("Option_Sns");
        labelGame.text = Helper.GetUIString("Option_GameExit");
        labelBtnCoupon.text = Helper.GetUIString("Option_Coupon");
        labelBtnCancel.text = Helper.GetUIString("Option_Cancel");
        labelAlert.text = Helper.GetUIString("Option_Alert");
        labelBlurOn.text = Helper.GetUIString("Option_BlurOn");
        labelBlurOff.text = Helper.GetUIString("Option_BlurOff");

        lSU60.text = Helper.GetUIString("Option_ScreenUpdate60");
        lSU45.text = Helper.GetUIString("Option_ScreenUpdate45");
        lSU30.text = Helper.GetUIString("Option_ScreenUpdate30");
        lSU24.text = Helper.GetUIString("Option_ScreenUpdate24");

        labelKor.text = Helper.GetUIString("Option_Lan_Kor");
        labelEng.text = Helper.GetUIString("Option_Lan_Eng");
        labelChi.text = Helper.GetUIString("Option_Lan_China");
        labelJpn.text = Helper.GetUIString("Option_Lan_Jpn");

        // Both check marks start hidden. ChangeSns can turn one on but never turns either off.
        m_spriteGoogleSelect.gameObject.SetActive(false);
        m_spriteFacebookSelect.gameObject.SetActive(false);

        // These are assigned last; before this, any Change method would write empty sprite names.
        m_strSelect = "Common_option_check";
        m_strUnSelect = "Common_option_check_BG";
    }

    /// <summary>
    /// Loads GameOption into the controls and has to run after Awake, since it uses the cached
    /// widgets and sprite names. Volume is on a 0–1 scale: 0.756 gives the slider 0.756 and the
    /// label 75, because the int cast truncates.
    /// </summary>
    public void SetInfo()
    {
        m_sliderBgm.value = GameOption.VolumnBgm;
        int value = (int)(GameOption.VolumnBgm * 100);
        m_labelBgmValue.text = value.ToString();

        m_sliderEffSound.value = GameOption.VolumnEnv;
        value = (int)(GameOption.VolumnEnv * 100);
        m_labelEffSoundValue.text = value.ToString();

        ChangeBlur();
        ChangeScreenUpdate();
        ChangeLanguage();
        ChangeSns();

        // The Chinese and Japanese buttons are disabled after highlighting, so one of them can
        // still show as selected while it cannot be clicked.
        m_buttonChi.isEnabled = false;
        m_buttonJpn.isEnabled = false;
    }

    /// <summary>
    /// Exactly one of the two blur buttons gets the selected sprite, based on
    /// GameOption.Is_Bluer_On.
    /// </summary>
    void ChangeBlur()
    {
        m_buttonBlurOn.normalSprite = GameOption.Is_Bluer_On == true ? m_strSelect : m_strUnSelect;
        m_buttonBlurOff.normalSprite = GameOption.Is_Bluer_On == false ? m_strSelect : m_strUnSelect;
    }

    /// <summary>
    /// Each button compares against its own limit type, and the 60 button stands for UnLimit. If
    /// eFPSType held any other value, no button would be highlighted.
    /// </summary>
    void ChangeScreenUpdate()
    {
        m_buttonSU60.normalSprite = GameOption.eFPSType == GameOption.e_FPSLimitType.UnLimit ? m_strSelect : m_strUnSelect;
        m_buttonSU45.normalSprite = GameOption.eFPSType == GameOption.e_FPSLimitType.FPS45Limit ? m_strSelect : m_strUnSelect;
        m_buttonSU30.normalSprite = GameOption.eFPSType == GameOption.e_FPSLimitType.FPS30Limit ? m_strSelect : m_strUnSelect;
        m_buttonSU24.normalSprite = GameOption.eFPSType == GameOption.e_FPSLimitType.FPS24Limit ? m_strSelect : m_strUnSelect;
    }

    /// <summary>
    /// Reads eTempLanguage, which is the value the language handlers write through
    /// SeteTempLanguage.
    /// </summary>
    void ChangeLanguage()
    {
        m_buttonKor.normalSprite = GameOption.eTempLanguage == GameOption.e_Language.Kor ? m_strSelect : m_strUnSelect;
        m_buttonEng.normalSprite = GameOption.eTempLanguage == GameOption.e_Language.Eng ? m_strSelect : m_strUnSelect;
        m_buttonChi.normalSprite = GameOption.eTempLanguage == GameOption.e_Language.China ? m_strSelect : m_strUnSelect;
        m_buttonJpn.normalSprite = GameOption.eTempLanguage == GameOption.e_Language.Jpn ? m_strSelect : m_strUnSelect;
    }

    /// <summary>
    /// A stored Facebook token is checked before a Google one. With either token, both buttons are
    /// disabled and the matching check mark is shown; with neither, both are enabled. The method is
    /// public so other code can refresh this group.
    /// </summary>
    public void ChangeSns()
    {
        if (MyPlayerPrefs.LoadFacebookToken() != string.Empty)
        {
            m_spriteFacebookSelect.gameObject.SetActive(true);
            m_buttonFacebook.isEnabled = false;
            m_buttonGoogle.isEnabled = false;
        }
        else if (MyPlayerPrefs.LoadGoogleToken() != string.Empty)
        {
            m_spriteGoogleSelect.gameObject.SetActive(true);
            m_buttonFacebook.isEnabled = false;
            m_buttonGoogle.isEnabled = false;
        }
        else
        {
            m_buttonFacebook.isEnabled = true;
            m_buttonGoogle.isEnabled = true;
        }
    }

    #region Change_Value

    /// <summary>
    /// Slider callback. The label shows the value times 100, truncated (0.5 becomes 50 and 0.999
    /// becomes 99), while the unrounded float goes to SetVolumnBgm.
    /// </summary>
    public void OnChange_Bgm()
    {
        float fValue = m_sliderBgm.value;
        int value = (int)(fValue * 100);
        m_labelBgmValue.text = value.ToString();
        GameOption.SetVolumnBgm(fValue);
    }

    /// <summary>
    /// Same as the BGM slider, but it writes through SetVolumnEnv and updates the effect label.
    /// </summary>
    public void OnChange_EffectSound()
    {
        float fValue = m_sliderEffSound.value;
        int value = (int)(fValue * 100);
        m_labelEffSoundValue.text = value.ToString();
        GameOption.SetVolumnEnv(fValue);
    }

    #endregion

    #region Click_Value

    public void OnClick_GameExit()
    {
        Singleton<SoundManager>.Instance.UIClickSound();
        Singleton<GameManager>.Instance.GameExit();
    }

    /// <summary>
    /// The coupon popup opens only if UI.BattlePopup exists; otherwise the click just plays the
    /// sound.
    /// </summary>
    public void OnClick_Coupon()
    {
        Singleton<SoundManager>.Instance.UIClickSound();

        if (UI.BattlePopup != null)
        {
            UI.BattlePopup.SetAcitveCoupon();
        }
    }

    /// <summary>
    /// Only hides the panel. Each option was already written to GameOption when it was clicked, so
    /// this class has nothing more to store here.
    /// </summary>
    public void OnClick_Apply()
    {
        Singleton<SoundManager>.Instance.UIClickSound();
        thisTransform.gameObject.SetActive(false);
    }

    public void OnClick_Cancel()
    {
        Singleton<SoundManager>.Instance.UIClickSound();
        thisTransform.gameObject.SetActive(false);
    }

    /// <summary>
    /// The blur handlers play the click sound before the early return, so tapping the option that
    /// is already selected still clicks. The FPS and language handlers return first and stay
    /// silent.
    /// </summary>
    public void OnClick_BlurOn()
    {
		Singleton<SoundManager>.Instance.UIClickSound();

		if (GameOption.Is_Bluer_On == true)
			return;

        GameOption.SetIsBlurOn(true);
        ChangeBlur();
    }

    public void OnClick_BlurOff()
    {
		Singleton<SoundManager>.Instance.UIClickSound();

		if (GameOption.Is_Bluer_On == false)
			return;

        GameOption.SetIsBlurOn(false);
        ChangeBlur();
    }

    /// <summary>
    /// Does nothing when UnLimit is already chosen. Otherwise it stores UnLimit and redraws all
    /// four FPS buttons; the 45, 30 and 24 handlers follow the same pattern.
    /// </summary>
    public void OnClick_ScreenUpdate60()
    {
        if (GameOption.eFPSType == GameOption.e_FPSLimitType.UnLimit)
            return;

        Singleton<SoundManager>.Instance.UIClickSound();
        GameOption.SetFPSType(GameOption.e_FPSLimitType.UnLimit);
        ChangeScreenUpdate();
    }

    public void OnClick_ScreenUpdate45()
    {
        if (GameOption.eFPSType == GameOption.e_FPSLimitType.FPS45Limit)
            return;

        Singleton<SoundManager>.Instance.UIClickSound();
        GameOption.SetFPSType(GameOption.e_FPSLimitType.FPS45Limit);
        ChangeScreenUpdate();
    }

    public void OnClick_ScreenUpdate30()
    {
        if (GameOption.eFPSType == GameOption.e_FPSLimitType.FPS30Limit)
            return;

        Singleton<SoundManager>.Instance.UIClickSound();
        GameOption.SetFPSType(GameOption.e_FPSLimitType.FPS30Limit);
        ChangeScreenUpdate();
    }

    public void OnClick_ScreenUpdate24()
    {
        if (GameOption.eFPSType == GameOption.e_FPSLimitType.FPS24Limit)
            return;

        Singleton<SoundManager>.Instance.UIClickSound();
        GameOption.SetFPSType(GameOption.e_FPSLimitType.FPS24Limit);
        ChangeScreenUpdate();
    }

    /// <summary>
    /// The language handlers follow the FPS pattern, writing through SeteTempLanguage and redrawing
    /// only the language group.
    /// </summary>
    public void OnClick_LanKor()
    {
        if (GameOption.eTempLanguage == GameOption.e_Language.Kor)
            return;

        Singleton<SoundManager>.Instance.UIClickSound();
        GameOption.SeteTempLanguage(GameOption.e_Language.Kor);
        ChangeLanguage();
    }

    public void OnClick_LanEng()
    {
        if (GameOption.eTempLanguage == GameOption.e_Language.Eng)
            return;

        Singleton<SoundManager>.Instance.UIClickSound();
        GameOption.SeteTempLanguage(GameOption.e_Language.Eng);
        ChangeLanguage();
    }

    public void OnClick_LanChina()
    {
        if (GameOption.eTempLanguage == GameOption.e_Language.China)
            return;

        Singleton<SoundManager>.Instance.UIClickSound();
        GameOption.SeteTempLanguage(GameOption.e_Language.China);
        ChangeLanguage();
    }

    public void OnClick_LanJpn()
    {
        if (GameOption.eTempLanguage == GameOption.e_Language.Jpn)
            return;

        Singleton<SoundManager>.Instance.UIClickSound();
        GameOption.SeteTempLanguage(GameOption.e_Language.Jpn);
        ChangeLanguage();
    }

    /// <summary>
    /// The Google and Facebook buttons only open the confirmation dialog. Sign-in starts from
    /// OnClick_GoogleOk or OnClick_FacebookOk, which are wired to dialog button 0.
    /// </summary>
    public void OnClick_Google()
    {
        Singleton<SoundManager>.Instance.UIClickSound();
        if (UI.Panel_Dialog != null)
        {
            string content = Helper.GetUIString("Connect_Sns");
            UI.Panel_Dialog.SetInfo(string.Empty, content, false);
            UI.Panel_Dialog.AddOnClickEvent(0, OnClick_GoogleOk);
        }
    }

    public void OnClcik_Facebook()
    {
        Singleton<SoundManager>.Instance.UIClickSound();
        if (UI.Panel_Dialog != null)
        {
            string content = Helper.GetUIString("Connect_Sns");
            UI.Panel_Dialog.SetInfo(string.Empty, content, false);
            UI.Panel_Dialog.AddOnClickEvent(0, OnClick_FacebookOk);
        }
    }

    /// <summary>
    /// Passes false to InitGooglePlayServies, whereas the login panel passes true to the same call.
    /// </summary>
    public void OnClick_GoogleOk()
    {
        Singleton<SoundManager>.Instance.UIClickSound();
        Singleton<GameManager>.Instance.InitGooglePlayServies(false);
    }

    public void OnClick_FacebookOk()
    {
        Singleton<SoundManager>.Instance.UIClickSound();
        Singleton<GameManager>.Instance.InitFacebook(false);
    }

    #endregion
}
