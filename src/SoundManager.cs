/*
 * Plays background music and one-shot effect sounds through two AudioSource children made from one
 * prefab loaded through ResourceManager. Each play call turns a clip name into a resource name: it
 * adds a category folder such as BGM/, HIT/ or COMMON/, or uses the bare name when
 * GameManager.IsAssetBundle is set. LoadSound then fetches that name through ResourceManager.
 * Music loops on its own source. All effects share the environment source through PlayOneShot. The
 * two volume properties are applied on each play and by the setters, and a volume of exactly 0
 * also mutes the source.
 */
using UnityEngine;
using DBDefine;


//사운드 재생, 정지, 퍼즈, 재개, 볼륨
public class SoundManager : Singleton<SoundManager>
{
    private Object m_AudioSourcePrefab;
    private AudioSource m_BgmSource;
    /// <summary>
    /// A single source shared by every effect sound.
    /// </summary>
    private AudioSource m_EnvironmentSource;

    public float Volumn_Bgm { get; private set; }
    public float Volumn_Env { get; private set; }

    #region virtual Function
    /// <summary>
    /// Only drops the references; the child GameObjects made in Init are not destroyed here.
    /// </summary>
    public override void Release() 
    {
        m_AudioSourcePrefab = null;
        m_BgmSource = null;
        m_EnvironmentSource = null;
    }

    public override void Init() 
    {
        Release();

        base.Init();
        thisGameObject.name = "SoundManager";
        DontDestroyOnLoad(thisGameObject);

        // 기본 음원 파일
        m_AudioSourcePrefab = Singleton<ResourceManager>.Instance.GetObject(ResourceDefine.e_PathType.Prefab_Sound, "AudioSource");
        // The "as GameObject" cast yields null if the prefab is not a GameObject, and the null
        // check then skips creating that source.
        GameObject AudioSourceObj = Instantiate(m_AudioSourcePrefab, Vector3.zero, Quaternion.identity) as GameObject;
        if (AudioSourceObj != null)
        {
            AudioSourceObj.transform.parent = thisTransform;
            AudioSourceObj.name = "BGM";

            m_BgmSource = AudioSourceObj.GetComponent<AudioSource>();
            // A spatialBlend of 0 makes the source fully 2D, so volume does not change with the
            // listener's position.
            m_BgmSource.spatialBlend = 0.0f;
        }

        AudioSourceObj = Instantiate(m_AudioSourcePrefab, Vector3.zero, Quaternion.identity) as GameObject;
        if (AudioSourceObj != null)
        {
            AudioSourceObj.transform.parent = thisTransform;
            AudioSourceObj.name = "Environment";

            m_EnvironmentSource = AudioSourceObj.GetComponent<AudioSource>();
            m_EnvironmentSource.spatialBlend = 0.0f;
        }

        // Saved volumes are loaded last, after both sources exist.
        MyPlayerPrefs.LoadBgmVolumn();
        MyPlayerPrefs.LoadEnvVolumn();
    }

    #endregion //virtual Function

    private AudioClip LoadSound(string strClipName)
    {
        Object Obj = Singleton<ResourceManager>.Instance.GetObject(ResourceDefine.e_PathType.Sound, strClipName);
        // Returns null when the resource is missing or is not an AudioClip.
        return Obj != null ? Obj as AudioClip : null;
    }

    // 캐릭터 Sound

    /// <summary>
    /// BGM 
    /// </summary>
    /// <param name="strClipName"></param>
    public void PlayBgm(string strClipName)
    {
        // Example: "Title" becomes "BGM/Title", or stays "Title" in asset bundle mode.
        string strFilename = Helper.GetAppendString("BGM/{0}", strClipName);
        if (GameManager.IsAssetBundle)
            strFilename = strClipName;

        AudioClip Clip = LoadSound(strFilename);

        if (Clip == null)
        {
            string strMessage = Helper.GetAppendString("### Null is SoundManager PlayBgm() AudioClip : Name({0})###", strClipName);
            Debug.LogError(strMessage);
            return;
        }

        if (m_BgmSource != null)
        {
            // Stops the current track before swapping the clip, so a new call replaces the music
            // instead of layering it.
            m_BgmSource.Stop();
            m_BgmSource.loop = true;
            m_BgmSource.clip = Clip;
            m_BgmSource.volume = Volumn_Bgm;
            m_BgmSource.mute = (Volumn_Bgm == 0.0f) ? true : false;
            m_BgmSource.Play();

            m_BgmSource.volume = Volumn_Bgm;
        }
    }

    /// <summary>
    /// 공격 사운드
    /// </summary>
    /// <param name="strClipName"></param>
    public void AttackSound(string strClipName)
    {
        // An empty name plays nothing.
        if (strClipName == string.Empty)
            return;

        string strFilename = Helper.GetAppendString("ATTACKED/{0}", strClipName);
        if (GameManager.IsAssetBundle)
            strFilename = strClipName;

        Play(strFilename);
    }

    /// <summary>
    /// HIT 사운드
    /// </summary>
    /// <param name="strClipName"></param>
    public void HitSound(string strClipName)
    {
        if (strClipName == string.Empty)
            return;

        string strFilename = Helper.GetAppendString("HIT/{0}", strClipName);
        if (GameManager.IsAssetBundle)
            strFilename = strClipName;

        Play(strFilename);
    }

    /// <summary>
    /// UI btn 사운드
    /// </summary>
    public void UIClickSound()
    {
        // Clip names come from the common sound table and are played through CommonSound with the
        // COMMON/ prefix.
        CommonSoundInfo Info = Singleton<TableManager>.Instance.GetCommonSound();
        CommonSound( Info.strUIClickSoundName );
    }

	public void UIClickSound1()
	{
		CommonSoundInfo Info = Singleton<TableManager>.Instance.GetCommonSound();
		CommonSound( Info.strUIClickSoundName1 );
	}

	public void UIClickSound2()
	{
		CommonSoundInfo Info = Singleton<TableManager>.Instance.GetCommonSound();
		CommonSound( Info.strUIClickSoundName2 );
	}

	public void UIClickSound3()
	{
		CommonSoundInfo Info = Singleton<TableManager>.Instance.GetCommonSound();
		CommonSound( Info.strUIClickSoundName3 );
	}

	public void UIClickSound4()
	{
		CommonSoundInfo Info = Singleton<TableManager>.Instance.GetCommonSound();
		CommonSound( Info.strUIClickSoundName4 );
	}

	/// <summary>
	/// UI Item Btn 사운드
	/// </summary>
	public void UIItemClickSound()
    {
        CommonSoundInfo Info = Singleton<TableManager>.Instance.GetCommonSound();
        CommonSound( Info.strUIItemSoundName );
    }

    /// <summary>
    /// 방어 사운드
    /// </summary>
    public void GuardSound()
    {
        CommonSoundInfo Info = Singleton<TableManager>.Instance.GetCommonSound();
        CommonSound( Info.strGuardSoundName );
    }

	public void WinSound()
	{
		CommonSoundInfo Info = Singleton<TableManager>.Instance.GetCommonSound();
		CommonSound( Info.strWinSound );
	}

	public void LoseSound()
	{
		CommonSoundInfo Info = Singleton<TableManager>.Instance.GetCommonSound();
		CommonSound( Info.strLoseSound );
	}

	public void CommonSound( string strClipName )
	{
		if ( strClipName == string.Empty )
			return;

		string strFilename = Helper.GetAppendString( "COMMON/{0}", strClipName );
		if ( GameManager.IsAssetBundle )
			strFilename = strClipName;

		Play( strFilename );
	}

	/// <summary>
	/// Defaults to the environment source. PlayOneShot lets several effects overlap on that one
	/// source, and setting its volume also changes effects that are still playing.
	/// </summary>
	private void Play(string strClipName, AudioSource Source = null)
    {
		if ( strClipName == string.Empty )
			return;

        if (Source == null)
            Source = m_EnvironmentSource;

        AudioClip Clip = LoadSound(strClipName);

        if (Clip == null)
        {
            string strMessage = Helper.GetAppendString("### Null is SoundManager Play() AudioClip : Name({0})###", strClipName);
            Debug.LogError(strMessage);
            return;
        }

        Source.loop         = false;
        Source.volume       = Volumn_Env;
        // A volume of exactly 0 also mutes the source.
        Source.mute         = (Volumn_Env == 0.0f) ? true : false;
        Source.PlayOneShot(Clip);
    }

    /// <summary>
    /// BGM 볼륨
    /// </summary>
    /// <param name="fVolumn"></param>
    public void SetVolumn_Bgm(float fVolumn)
    {
        // Also updates the music that is playing now. A value of exactly 0 mutes the source and
        // any other value unmutes it.
        Volumn_Bgm = fVolumn;

        if (m_BgmSource != null)
        {
            m_BgmSource.volume = Volumn_Bgm;
            m_BgmSource.mute = (Volumn_Bgm == 0.0f) ? true : false;
        }
    }

    /// <summary>
    /// Envirment 볼륨
    /// </summary>
    /// <param name="fVolumn"></param>
    public void SetVolumn_Env(float fVolumn)
    {
        // Stores the volume for later effects and applies it to the shared source, muting it at
        // exactly 0.
        Volumn_Env = fVolumn;

        if (m_EnvironmentSource != null)
        {
            m_EnvironmentSource.volume = Volumn_Env;
            m_EnvironmentSource.mute = (Volumn_Env == 0.0f) ? true : false;
        }
    }
}
