/*
 * Lets the player choose the game language from four buttons and save the choice. Awake labels
 * each button with the language's own name, sets an English title, shows every button unchecked,
 * and disables the Chinese, Japanese and Ok buttons. Each language click records the choice, and
 * ChangeLanguage moves the check sprite to that button and enables Ok. Ok hides the panel, stores
 * the choice as an int through MyPlayerPrefs, and asks the asset bundle manager to parse its
 * messages.
 */
using UnityEngine;

public class Panel_SelectLanguage : MonoBehaviour 
{
	#region Base

	private Transform thisTransform		= null;
	private UIButton m_buttonKor		= null;
	private UIButton m_buttonEng		= null;
	private UIButton m_buttonChi		= null;
	private UIButton m_buttonJpn		= null;
	private UIButton m_buttonOk			= null;

	// 불러오는 것을 최소화 하기위해
	// 한국어, 영어, 중국어, 일어 순서
	private string[] m_strLanguage = { "한국어", "English", "中文", "日本語"  };

	private string m_strSelect			= string.Empty;
	private string m_strUnSelect		= string.Empty;

	/// <summary>
	/// Max means nothing has been picked yet, and Ok stays disabled until a language click replaces
	/// it.
	/// </summary>
	private GameOption.e_Language m_SelectLanguage = GameOption.e_Language.Max;

	void Awake()
	{
		thisTransform = transform;

		// 선택 시 Sprite
		m_strSelect = "Common_option_check";
		m_strUnSelect = "Common_option_check_BG";

		// Title
		// Title은 모든 국가에서 English로...
		UILabel labelTitle = Helper.GetFindChildComponent<UILabel>( thisTransform, "Label_Title" );
		labelTitle.text = "SELECT LANGUAGE";

		// Kor
		m_buttonKor = Helper.GetFindChildComponent<UIButton>( thisTransform, "Button_Kor" );
		m_buttonKor.normalSprite = m_strUnSelect;
		UILabel labelKor = Helper.GetFindChildComponent<UILabel>( m_buttonKor.transform, "Label" );
		labelKor.text = m_strLanguage[ 0 ];
		
		// Eng
		m_buttonEng = Helper.GetFindChildComponent<UIButton>( thisTransform, "Button_Eng" );
		m_buttonEng.normalSprite = m_strUnSelect;
		UILabel labelEng = Helper.GetFindChildComponent<UILabel>( m_buttonEng.transform, "Label" );
		labelEng.text = m_strLanguage[ 1 ];

		// Chi
		m_buttonChi = Helper.GetFindChildComponent<UIButton>( thisTransform, "Button_Chi" );
		m_buttonChi.normalSprite = m_strUnSelect;
		UILabel labelChi = Helper.GetFindChildComponent<UILabel>( m_buttonChi.transform, "Label" );
		labelChi.text = m_strLanguage[ 2 ];

		// Jpn
		m_buttonJpn = Helper.GetFindChildComponent<UIButton>( thisTransform, "Button_Jpn" );
		m_buttonJpn.normalSprite = m_strUnSelect;
		UILabel labelJpn = Helper.GetFindChildComponent<UILabel>( m_buttonJpn.transform, "Label" );
		labelJpn.text = m_strLanguage[ 3 ];

		// Ok
		m_buttonOk = Helper.GetFindChildComponent<UIButton>( thisTransform, "Button_Ok" );

		// Button Enable
		// 중국어, 일본어 버튼은 비활성화
		m_buttonChi.isEnabled = false;
		m_buttonJpn.isEnabled = false;
		m_buttonOk.isEnabled = false;
	}

	public void OnClick_Kor()
	{
		m_SelectLanguage = GameOption.e_Language.Kor;
		ChangeLanguage();
	}

	public void OnClick_Eng()
	{
		m_SelectLanguage = GameOption.e_Language.Eng;
		ChangeLanguage();
	}

	public void OnClick_Chi()
	{
		m_SelectLanguage = GameOption.e_Language.China;
		ChangeLanguage();
	}

	public void OnClick_Jpn()
	{
		m_SelectLanguage = GameOption.e_Language.Jpn;
		ChangeLanguage();
	}
	
	/// <summary>
	/// Every button's sprite is set from the same field, so exactly one button shows the check and
	/// repeated clicks on one language change nothing.
	/// </summary>
	void ChangeLanguage()
	{
		m_buttonKor.normalSprite = m_SelectLanguage == GameOption.e_Language.Kor ? m_strSelect : m_strUnSelect;
		m_buttonEng.normalSprite = m_SelectLanguage == GameOption.e_Language.Eng ? m_strSelect : m_strUnSelect;
		m_buttonChi.normalSprite = m_SelectLanguage == GameOption.e_Language.China ? m_strSelect : m_strUnSelect;
		m_buttonJpn.normalSprite = m_SelectLanguage == GameOption.e_Language.Jpn ? m_strSelect : m_strUnSelect;

		m_buttonOk.isEnabled = true;
	}

	public void OnClick_Ok()
	{
		// UI
		thisTransform.gameObject.SetActive( false );

		// The choice is saved as the enum's integer value, so the enum order has to stay the same
		// for saved choices to read back correctly.
		MyPlayerPrefs.SaveLanguageType( (int)m_SelectLanguage );

		// 어셋 번들 언어 체크
		Singleton<AssetBundleManager>.Instance.MsgParse();
	}
	#endregion
}
