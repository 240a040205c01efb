using UnityEngine;

/// <summary>
/// Game settings: sound volumes, blur, frame cap and language. They are loaded from PlayerPrefs
/// through MyPlayerPrefs in Init and written back in SaveOption when the game quits. A language
/// change goes to eTempLanguage and takes effect on the next start.
/// </summary>
public partial class GameOption
{
	public static e_Language		eLanguage		{ get; private set; }
	// Language picked in the option panel; saved, and used from the next start.
	public static e_Language		eTempLanguage	{ get; private set; }
	public static e_FPSLimitType	eFPSType		{ get; private set; }
	public static bool				Is_Bluer_On		{ get; private set; }
	// 0 ~ 1
	public static float				VolumnBgm		{ get; private set; }
	public static float				VolumnEnv		{ get; private set; }

	// SaveOption writes only after Init loaded the saved values.
	static bool		s_IsInit	= false;

	public static void Init()
	{
		MyPlayerPrefs.LoadBgmVolumn();
		MyPlayerPrefs.LoadEnvVolumn();
		MyPlayerPrefs.LoadBlurOn();
		MyPlayerPrefs.LoadLanguageType();
		MyPlayerPrefs.LoadFPSLimit();

		s_IsInit = true;
	}

	public static void SaveOption()
	{
		if (s_IsInit == false)
			return;

		MyPlayerPrefs.SaveBgmVolumn();
		MyPlayerPrefs.SaveEnvVolumn();
		MyPlayerPrefs.SaveBlurOn();
		MyPlayerPrefs.SaveLanguageType();
		MyPlayerPrefs.SaveFPSLimit();
	}

	public static void SetVolumnBgm(float fVolumn)
	{
		VolumnBgm = fVolumn;
		Singleton<SoundManager>.Instance.SetVolumn_Bgm(fVolumn);
	}

	public static void SetVolumnEnv(float fVolumn)
	{
		VolumnEnv = fVolumn;
		Singleton<SoundManager>.Instance.SetVolumn_Env(fVolumn);
	}

	public static void SetIsBlurOn(bool IsOn)
	{
		Is_Bluer_On = IsOn;
	}

	/// <summary>
	/// UnLimit is the 60 button of the option panel. The frames are stepped by the engine host, so
	/// the choice is only kept and saved.
	/// </summary>
	public static void SetFPSType(e_FPSLimitType Type)
	{
		eFPSType = Type;
	}

	public static void SetLanguage(e_Language Language)
	{
		eLanguage		= Language;
		eTempLanguage	= Language;
	}

	public static void SeteTempLanguage(e_Language Language)
	{
		eTempLanguage	= Language;
	}
}
