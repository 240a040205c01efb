/*
 * Runs the startup patch flow as a singleton that survives scene loads. It reads the chosen
 * language's message strings, then fetches text files from the patch server in a fixed order
 * (client version, notice stamp, patch switch, version list, per-version bundle lists) and picks a
 * full download, a patch download, or only reopening cached bundles. The bundle lists fill
 * name-to-version dictionaries, and the download coroutines walk them to load each bundle through
 * AssetBundleInfo into the resource or scene bundle dictionaries, moving two progress gauges as
 * they go. A bundle left without an AssetBundle sets a shared failure flag, which leads to a
 * prompt that wipes the cache and saved state and restarts as a full download. A successful pass
 * loads table data and opens the Login scene, after which LoadResource serves objects from the
 * loaded resource bundles.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.SceneManagement;

public class AssetBundleManager : Singleton<AssetBundleManager>
{
    /// <summary>
    /// When the app closes while a download is flagged as running, PatchError is stored, so the
    /// next Awake clears the bundle cache and saved patch data before anything else is read.
    /// </summary>
    void OnApplicationQuit()
    {
        if(IsDownloading == true)
            PlayerPrefs.SetInt("PatchError", 1);
    }

    void Awake()
    {
        thisGameObject = gameObject;
        // Keeping this object across scene loads keeps its bundle dictionaries and running
        // coroutines alive after the Login scene opens, which LoadResource depends on.
        GameObject.DontDestroyOnLoad(thisGameObject);
        name = "AssetBundleManager";

        // The cleanup comes before the saved bundle version is read below, so that version is read
        // from the cleared data.
        if (PlayerPrefs.GetInt("PatchError", 0) == 1)
        {
            Caching.CleanCache();
            MyPlayerPrefs.DeleteAll();
        }

        // Coroutine_CheckProcess treats a value of 0 as no bundles present and takes the
        // full-download path.
        m_CurBundlVer = MyPlayerPrefs.LoadAssetPatchVer();

        GameObject objRoot = GameObject.Find("UI Root");
        // The patch steps below use these panels and gauges without null checks, so they rely on
        // this lookup finding the UI objects.
        if (objRoot != null)
        {
            m_MsgBox = Helper.GetFindChildComponent<Panel_CommonBox>(objRoot.transform, "Panel_Box");
            m_SelectLanguage = Helper.GetFindChildComponent<Panel_SelectLanguage>(objRoot.transform, "Panel_Language");

            m_Process = Helper.FindChild(objRoot.transform, "Process").gameObject;
            m_spriteTotal = Helper.GetFindChildComponent<UISprite>(m_Process.transform, "Load_Total");
            m_spriteTotalGuage = Helper.GetFindChildComponent<UISprite>(m_spriteTotal.transform, "Guage");
            m_spriteDown = Helper.GetFindChildComponent<UISprite>(m_Process.transform, "Load_Down");
            m_SpriteDownGuage = Helper.GetFindChildComponent<UISprite>(m_spriteDown.transform, "Guage");

            m_labelExplain = Helper.GetFindChildComponent<UILabel>(m_Process.transform, "Label_Explain");
            // The per-file gauge, explanation text and whole progress group stay hidden until a
            // download or cache check turns them on.
            m_spriteDown.gameObject.SetActive(false);
            m_labelExplain.text = string.Empty;
            m_Process.SetActive(false);
        }
    }

    /// <summary>
    /// Message segments split on '/' from the language's patch text. Index 0 is the update prompt,
    /// 1 the patch-off notice, 2 the download notice and 3 the retry notice, so the text needs at
    /// least four segments.
    /// </summary>
    string[] m_strMsg;
    /// <summary>
    /// Set when the server client version is newer than ApkVer, and also when patching is switched
    /// off. Coroutine_CheckProcess stops after the notice step when it is set.
    /// </summary>
    bool IsGoStore = false;
    public void StartProcess(bool IsDevelop)
    {
        // Stored before CheckPatch runs, because CheckPatch reads it to choose the server folder.
        this.IsDevelop = IsDevelop;

        // Language Max marks that no language is chosen yet. The selection panel is shown
        // instead, and MsgParse is not called here.
        if (MyPlayerPrefs.LoadLanguageType() == (int)GameOption.e_Language.Max)
        {
            m_SelectLanguage.gameObject.SetActive(true);
        }
        else
        {
            m_SelectLanguage.gameObject.SetActive(false);
            MsgParse();
        }
    }

    /// <summary>
    /// Picks the Resources text for the saved language, splits it into m_strMsg, and then always
    /// starts CheckPatch.
    /// </summary>
    public void MsgParse()
    {
        string file = string.Empty;
        switch(MyPlayerPrefs.LoadLanguageType())
        {
            case (int)GameOption.e_Language.Kor: file = "Patch_Kor"; break;
            case (int)GameOption.e_Language.Eng: file = "Patch_Eng"; break;
            case (int)GameOption.e_Language.China: file = "Patch_Chi"; break;
            case (int)GameOption.e_Language.Jpn: file = "Patch_Jpn"; break;
        }

        TextAsset text = Resources.Load(file) as TextAsset;
        // If the text does not load, m_strMsg keeps its earlier value (null on a first run), yet
        // CheckPatch still starts.
        if(text != null)
        {
            m_strMsg = text.text.Split('/');
        }

        CheckPatch();
    }

    #region 패치 파일 체크
    /// <summary>
    /// True only when PatchOn.txt holds the integer 1.
    /// </summary>
    bool m_IsPatchOn = false;
    /// <summary>
    /// Patch versions whose bundle lists are read, in server list order. It stays null when no
    /// saved version is older than the server's.
    /// </summary>
    int[] m_iPatchVer;
    /// <summary>
    /// Saved bundle version. Coroutine_PatchVersionList moves it to the server's newest before any
    /// download starts.
    /// </summary>
    int m_CurBundlVer = 0;

    Panel_CommonBox m_MsgBox;
    Panel_SelectLanguage m_SelectLanguage;
    /// <summary>
    /// Not assigned in this class. An unassigned value is 0, so any positive server version would
    /// bring up the store prompt.
    /// </summary>
    public static int ApkVer { get; set; }

    /// <summary>
    /// IsRedown is true only when restarting from OnClick_ReAllDownload, and it skips the download
    /// prompt on the full path.
    /// </summary>
    public void CheckPatch(bool IsRedown = false)
    {
        // The base path is rebuilt on every call, so the "AOS/" suffix added in
        // Coroutine_CheckProcess appears only once even when the flow restarts.
        m_strMainPath = "https://patchstore.example/";
        if (IsDevelop)
        {
            m_strMainPath += "devpatch/";
        }
        else
        {
            m_strMainPath += "patch/";
        }

        StartCoroutine(Coroutine_CheckProcess(IsRedown));
    }

    /// <summary>
    /// Each step is awaited before the next. Coroutine_ApkVer must finish before IsGoStore is
    /// tested, and the bundle lists must be complete before a download reads the URL dictionaries.
    /// </summary>
    IEnumerator Coroutine_CheckProcess(bool IsRedown)
    {
        yield return StartCoroutine(Coroutine_ApkVer());

        yield return StartCoroutine(Coroutine_Notify());

        if (IsGoStore == false)
        {
            // Coroutine_PatchOn retries until the file loads, so the flow waits here until the
            // server answers.
            yield return StartCoroutine(Coroutine_PatchOn());
            if (m_IsPatchOn == true)
            {
                m_strMainPath += "AOS/";
                // With no saved bundle version, every bundle is fetched. The version list is read
                // in full, and the base list also goes into the download dictionaries.
                if (m_CurBundlVer == 0)
                {
                    yield return StartCoroutine(Coroutine_PatchVersionList(true));
                    yield return StartCoroutine(Coroutine_FindBundleList(true));

                    // A first full download waits for the OK button. A restart after a failure
                    // starts downloading at once.
                    if (IsRedown == false)
                    {
                        m_MsgBox.gameObject.SetActive(true);
                        m_MsgBox.SetInfo("Notice", m_strMsg[2], true);
                        m_MsgBox.SetButtonLabel("OK", string.Empty);
                        m_MsgBox.AddOnClickEvent((int)Panel_CommonBox.ButtonName.Left, OnClick_MainDownload);
                    }
                    else
                        StartCoroutine(Coroutine_MainDownload());
                }
                else
                {
                    // Only versions newer than the saved one go into m_iPatchVer. Bundles not
                    // named by those patches go into the check dictionaries with their saved
                    // versions.
                    yield return StartCoroutine(Coroutine_PatchVersionList(false));
                    yield return StartCoroutine(Coroutine_FindBundleList(false));

                    // Null here means the server has nothing newer, so nothing is downloaded and
                    // only the cached bundles are reopened.
                    if (m_iPatchVer != null)
                    {
                        m_MsgBox.gameObject.SetActive(true);
                        m_MsgBox.SetInfo("Notice", m_strMsg[2], true);
                        m_MsgBox.SetButtonLabel("OK", string.Empty);
                        m_MsgBox.AddOnClickEvent((int)Panel_CommonBox.ButtonName.Left, OnClick_PatchDownload);
                    }
                    else
                    {
                        yield return StartCoroutine(NonPatchFileCheck());
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shows the retry prompt only after a bundle failed. Its OK button wipes everything and
    /// restarts as a full download.
    /// </summary>
    void ReDownload()
    {
        if (IsDownloadFail == true)
        {
            m_MsgBox.gameObject.SetActive(true);
            m_MsgBox.SetInfo("Notice", m_strMsg[3], true);
            m_MsgBox.SetButtonLabel("OK", string.Empty);
            m_MsgBox.AddOnClickEvent((int)Panel_CommonBox.ButtonName.Left, OnClick_ReAllDownload);
        }
    }

    public void OnClick_MainDownload()
    {
        StartCoroutine(Coroutine_MainDownload());
    }

    /// <summary>
    /// The bundle version is saved only after every bundle loaded. On failure IsDownloading stays
    /// true, so quitting from the retry prompt still sets PatchError.
    /// </summary>
    IEnumerator Coroutine_MainDownload()
    {
        m_Process.SetActive(true);
        IsDownloading = true;
        yield return StartCoroutine(Coroutine_LoadAssetBundle());

        if (IsDownloadFail == true)
        {
            ReDownload();
            yield break;
        }else
        {
            IsDownloading = false;
            MyPlayerPrefs.SaveAssetPatchVer(m_CurBundlVer);

            // Tables are initialised and loaded from the new bundles before the Login scene opens.
            Singleton<TableManager>.Instance.Init();
            yield return StartCoroutine(Singleton<TableManager>.Instance.Coroutine_AssetLoad());
            SceneManager.LoadScene("Login");
        }
    }

    public void OnClick_PatchDownload()
    {
        StartCoroutine(Coroutine_PatchDownload());
    }

    /// <summary>
    /// Unlike the full download, the new version is saved before downloading. If the app quits
    /// mid-download, the PatchError cleanup on the next launch discards that saved state.
    /// </summary>
    IEnumerator Coroutine_PatchDownload()
    {
        m_Process.SetActive(true);
        MyPlayerPrefs.SaveAssetPatchVer(m_CurBundlVer);

        IsDownloading = true;
        yield return StartCoroutine(Coroutine_LoadAssetBundle());

        if (IsDownloadFail == true)
        {
            ReDownload();
            yield break;
        }
        else
        {
            IsDownloading = false;
            // After the patched bundles load, the bundles that were not patched are opened from
            // their saved versions. This step shares IsDownloadFail, so a failure in either step
            // leads to ReDownload.
            yield return StartCoroutine(Coroutine_CheckAssetBundle());
        }

        if (IsDownloadFail == true)
        {
            ReDownload();
        }
        else
        {
            Singleton<TableManager>.Instance.Init();
            yield return StartCoroutine(Singleton<TableManager>.Instance.Coroutine_AssetLoad());
            SceneManager.LoadScene("Login");
        }
    }
    /// <summary>
    /// Used when nothing is newer on the server. Every bundle comes from the check dictionaries,
    /// and any that fails to open leads to the full redownload prompt.
    /// </summary>
    IEnumerator NonPatchFileCheck()
    {
        m_Process.SetActive(true);
        yield return StartCoroutine(Coroutine_CheckAssetBundle());

        if (IsDownloadFail == true)
        {
            ReDownload();
        }
        else
        {
            Singleton<TableManager>.Instance.Init();
            yield return StartCoroutine(Singleton<TableManager>.Instance.Coroutine_AssetLoad());
            SceneManager.LoadScene("Login");
        }
    }

    /// <summary>
    /// Retries at once, with no delay, until ApkVer.txt loads. Convert.ToInt32 throws on text that
    /// is not an integer. For example, ApkVer 3 with a server value of 4 shows the store prompt and
    /// sets IsGoStore.
    /// </summary>
    IEnumerator Coroutine_ApkVer()
    {
        string fileUrl = m_strMainPath + "ApkVer.txt";
        bool IsLoadSuccess = false;
        WWW www = null;
        while (IsLoadSuccess == false)
        {
            www = new WWW(fileUrl);
            yield return www;

            if (www.error != null)
            {
                Debug.Log("Can not Download : ApkVer.txt");
            }
            else
            {
                IsLoadSuccess = true;
            }
        }

        if (IsLoadSuccess == true)
        {
            string Text = www.text;
            int nApkVer = Convert.ToInt32(Text);

            IsGoStore = false;
            if (ApkVer < nApkVer)
            {
                m_MsgBox.gameObject.SetActive(true);
                m_MsgBox.SetInfo("Notice", m_strMsg[0], true);
                m_MsgBox.SetButtonLabel("OK", string.Empty);
                m_MsgBox.AddOnClickEvent((int)Panel_CommonBox.ButtonName.Left, OnClick_GoStore);
                IsGoStore = true;
            }
        }
    }
    /// <summary>
    /// A single attempt. On failure the start notice is simply disabled. For example, a server
    /// value of 5 over a saved 3 saves 5 and enables the notice, and on the next launch 5 is not
    /// greater than 5, so it stays off.
    /// </summary>
    IEnumerator Coroutine_Notify()
    {
        string fileUrl = m_strMainPath + "Notify.txt";
        WWW www = new WWW(fileUrl);
        yield return www;

        if (www.error != null)
        {
            Debug.Log("Can not Download : Notify.txt");
            GameManager.IsStartNotify = false;
        }
        else
        {
            string Text = www.text;
            int nNotify = Convert.ToInt32(Text);

            int nSaveNotify = MyPlayerPrefs.LoadNotifyDate();

            if (nNotify > nSaveNotify)
            {
                MyPlayerPrefs.SaveNotifyDate(nNotify);
                GameManager.IsStartNotify = true;
            }
            else
            {
                GameManager.IsStartNotify = false;
            }
        }
    }

    public void OnClick_GoStore()
    {
        // Opens the market scheme page unless GameManager.IsOneStore is set, in which case the
        // alternative web link opens.
        if (GameManager.IsOneStore == false)
        {
            Application.OpenURL("market://details?id=YOUR_PACKAGE_NAME");
        }else
        {
            Application.OpenURL("http://onesto.re/ONESTORE_APP_ID");
        }
    }
    
    /// <summary>
    /// Bundles are unloaded before their dictionaries are cleared, and every URL dictionary is
    /// emptied so no stale version survives. Resetting m_CurBundlVer to 0 sends the restart down
    /// the full-download path. Clearing IsDownloadFail lets the new pass report its own result.
    /// </summary>
    public void OnClick_ReAllDownload()
    {
        foreach (AssetBundleInfo bundle in m_dicResourceBundle.Values)
        {
            bundle.UnLoad(true);
        }
        m_dicResourceBundle.Clear();

        foreach (AssetBundleInfo bundle in m_dicSceneBundle.Values)
        {
            bundle.UnLoad(true);
        }
        m_dicSceneBundle.Clear();

        m_dicResourceUrl.Clear();
        m_dicSceneUrl.Clear();
        m_dicCheckResourceUrl.Clear();
        m_dicCheckSceneUrl.Clear();

        Caching.CleanCache();

        // 파일 지우기
        MyPlayerPrefs.DeleteAll();
        m_CurBundlVer = 0;
        IsDownloadFail = false;
                
        CheckPatch(true);
    }
    /// <summary>
    /// Retries until PatchOn.txt loads. Any value other than 1 shows the patch-off notice, whose
    /// button quits the app.
    /// </summary>
    IEnumerator Coroutine_PatchOn()
    {
        string fileUrl = m_strMainPath + "PatchOn.txt";
        bool IsLoadSuccess = false;
        WWW www = null;
        while (IsLoadSuccess == false)
        {
            www = new WWW(fileUrl);
            yield return www;

            if (www.error != null)
            {
                Debug.Log("Can not Download : PatchOn.txt");
            }
            else
            {
                IsLoadSuccess = true;
            }
        }

        if (IsLoadSuccess == true)
        {
            string Text = www.text;
            m_IsPatchOn = (Convert.ToInt32(Text) == 1) ? true : false;

            if (m_IsPatchOn == false)
            {
                m_MsgBox.gameObject.SetActive(true);
                m_MsgBox.SetInfo("Notice", m_strMsg[1], true);
                m_MsgBox.SetButtonLabel("OK", string.Empty);
                m_MsgBox.AddOnClickEvent((int)Panel_CommonBox.ButtonName.Left, OnClick_ClientEnd);
                IsGoStore = true;
            }
        }
    }

    public void OnClick_ClientEnd()
    {
        Application.Quit();
    }

    /// <summary>
    /// Retries until the list loads. The '/'-separated entries are read as integers, with the first
    /// entry taken as the server's newest bundle version.
    /// </summary>
    IEnumerator Coroutine_PatchVersionList(bool IsFullLoad)
    {
        string fileUrl = m_strMainPath + "PatchVerList.txt";
        bool IsLoadSuccess = false;
        WWW www = null;
        while (IsLoadSuccess == false)
        {
            www = new WWW(fileUrl);
            yield return www;

            if (www.error != null)
            {
                Debug.Log("Can not Download : PatchVerList.txt");
            }
            else
            {
                IsLoadSuccess = true;
            }
        }

        if (IsLoadSuccess == true)
        {
            string Text = www.text;
            string[] pString = Text.Split('/');
            int ServerBuldleVer = Convert.ToInt32(pString[0]);

            if (IsFullLoad == true)
            {
                // A full download has no local version to compare against, so it adopts the
                // server's newest version, and every version on the list is read as a patch, so
                // each bundle comes from the newest version that lists it.
                m_CurBundlVer = ServerBuldleVer;
                m_iPatchVer = Array.ConvertAll<string, int>(pString, Convert.ToInt32);
            }else
            {
                // For example, with saved version 5 and list "7/6/5/4", two entries exceed 5, so
                // m_iPatchVer becomes {7, 6} and m_CurBundlVer becomes 7. A saved version equal to
                // or above the server's leaves m_iPatchVer untouched.
                if (m_CurBundlVer < ServerBuldleVer)
                {
                    int[] pTotal = new int[pString.Length];
                    int Count = 0;
                    for (int i = 0; i < pString.Length; ++i)
                    {
                        pTotal[i] = Convert.ToInt32(pString[i]);
                        if (m_CurBundlVer < pTotal[i])
                        {
                            ++Count;
                        }
                    }

                    m_CurBundlVer = ServerBuldleVer;

                    m_iPatchVer = new int[Count];
                    // Copying the first Count entries matches the counted ones only when the list
                    // runs newest first, as taking entry 0 as the newest implies.
                    for (int i = 0; i < Count; ++i)
                    {
                        m_iPatchVer[i] = pTotal[i];
                    }
                }
            }
        }
    }

    /// <summary>
    /// Patch versions are read in m_iPatchVer order, and the first list to name a bundle fixes its
    /// version. For example, if version 7 lists "A/B" and version 6 lists "B/C", the scene URLs
    /// become A→7, B→7, C→6.
    /// </summary>
    IEnumerator Coroutine_FindBundleList(bool IsAllDown)
    {
        if (m_iPatchVer != null)
        {
            for (int i = 0; i < m_iPatchVer.Length; ++i)
            {
                string strPatchLogUrl = Helper.GetAppendString("{0}{1}/ScenePatchLog.txt", m_strMainPath, m_iPatchVer[i].ToString());
                yield return StartCoroutine(Coroutine_LoadText(true, strPatchLogUrl, m_iPatchVer[i], true));

                strPatchLogUrl = Helper.GetAppendString("{0}{1}/ResourcePatchLog.txt", m_strMainPath, m_iPatchVer[i].ToString());
                yield return StartCoroutine(Coroutine_LoadText(false, strPatchLogUrl, m_iPatchVer[i], true));
            }
        }

        // The base list is read last, so it only adds bundles that no patch version named.
        yield return StartCoroutine(Coroutine_LoadMainList(IsAllDown));
    }

    IEnumerator Coroutine_LoadMainList(bool IsAllDown)
    {
        // Version folder 1 holds the base lists. With IsAllDown false, bundles found only here go
        // to the check dictionaries instead of being downloaded.
        string strPath = Helper.GetAppendString("{0}1/ScenePatchLog.txt", m_strMainPath);
        yield return StartCoroutine(Coroutine_LoadText(true, strPath, 1, IsAllDown));

        strPath = Helper.GetAppendString("{0}1/ResourcePatchLog.txt", m_strMainPath);
        yield return StartCoroutine(Coroutine_LoadText(false, strPath, 1, IsAllDown));
    }

    /// <summary>
    /// A single attempt. A failed fetch is only logged, so that list adds no bundles and does not
    /// set IsDownloadFail.
    /// </summary>
    IEnumerator Coroutine_LoadText(bool IsScene, string strPath, int Ver, bool IsDownload)
    {
        WWW www = new WWW(strPath);
        yield return www;

        if (www.error != null)
        {
            Debug.LogFormat("Can not Download : {0}", strPath);
        }
        else
        {
            string strText = www.text;
            string[] pAssetName = strText.Split('/');

            for (int i = 0; i < pAssetName.Length; ++i)
            {
                string sAssetName = pAssetName[i];

                // Skips empty segments, such as the one after a trailing '/'.
                if (sAssetName == string.Empty)
                {
                    continue;
                }

                if(IsScene == true)
                {
                    // A bundle already queued for download is never added to the check dictionary,
                    // and the first version recorded for a name is kept.
                    if (m_dicSceneUrl.ContainsKey(sAssetName) == false)
                    {
                        if (IsDownload)
                        {
                            m_dicSceneUrl.Add(sAssetName, Ver);
                        }
                        else
                        {
                            if (m_dicCheckSceneUrl.ContainsKey(sAssetName) == false)
                            {
                                string saveKey = Helper.GetAppendString("Scene_{0}", sAssetName);
                                // The passed Ver is replaced by the version saved under "Scene_"
                                // plus the name. PlayerPrefs.GetInt yields 0 when that key is
                                // absent.
                                Ver = PlayerPrefs.GetInt(saveKey);
                                m_dicCheckSceneUrl.Add(sAssetName, Ver);
                            }
                        }
                    }
                }else
                {
                    if (m_dicResourceUrl.ContainsKey(sAssetName) == false)
                    {
                        if (IsDownload)
                        {
                            m_dicResourceUrl.Add(sAssetName, Ver);
                        }
                        else
                        {
                            if (m_dicCheckResourceUrl.ContainsKey(sAssetName) == false)
                            {
                                string saveKey = Helper.GetAppendString("Resource_{0}", sAssetName);
                                // Same rule for resources, read from the key "Resource_" plus the
                                // bundle name.
                                Ver = PlayerPrefs.GetInt(saveKey);
                                m_dicCheckResourceUrl.Add(sAssetName, Ver);
                            }
                        }
                    }
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// Size limits passed to AssetBundleInfo.LoadBundle: 30 MB is 31,457,280 bytes for scene
    /// bundles, and 15 MB is 15,728,640 bytes for resource bundles.
    /// </summary>
    const int iScene_MaxBundleFileSizeMB = 30;
    const int iScene_MaxBundleFileSizeByte = iScene_MaxBundleFileSizeMB * 1024 * 1024;

    const int iResource_MaxBundleFileSizeMB = 15;
    const int iResource_MaxBundleFileSizeByte = iResource_MaxBundleFileSizeMB * 1024 * 1024;

    #region 번들 다운로드 체크
    GameObject m_Process;

    UISprite m_spriteTotal;
    UISprite m_spriteDown;

    UISprite m_spriteTotalGuage;
    UISprite m_SpriteDownGuage;

    UILabel m_labelExplain;

    /// <summary>
    /// Shared by every bundle load in a pass. It is set on any failure and cleared only by
    /// OnClick_ReAllDownload.
    /// </summary>
    bool IsDownloadFail = false;
    /// <summary>
    /// True while new bundles download. OnApplicationQuit reads it to flag PatchError.
    /// </summary>
    bool IsDownloading = false;
    /// <summary>
    /// Downloads every queued resource bundle, then every scene bundle. A failure does not stop the
    /// loop; it only leaves IsDownloadFail set for the caller.
    /// </summary>
    IEnumerator Coroutine_LoadAssetBundle()
    {
        if (m_dicResourceUrl.Count > 0)
        {
            // A float count keeps cnt / MaxSize from being integer division. For example, 3 of 4
            // bundles gives a gauge scale of 0.75. The total gauge starts over for the scene pass.
            float MaxSize = m_dicResourceUrl.Count;
            int cnt = 0;
            foreach (string name in m_dicResourceUrl.Keys)
            {
                // The per-file gauge is reset to empty before each bundle.
                m_SpriteDownGuage.transform.localScale = new Vector3(0.0f, 1.0f, 1.0f);
                yield return StartCoroutine(Coroutine_LoadBundle(false, name, m_dicResourceUrl[name]));
                ++cnt;
                m_spriteTotalGuage.transform.localScale = new Vector3(cnt / MaxSize, 1.0f, 1.0f);
            }
        }
        if (m_dicSceneUrl.Count > 0)
        {
            float MaxSize = m_dicSceneUrl.Count;
            int cnt = 0;
            foreach (string name in m_dicSceneUrl.Keys)
            {
                m_SpriteDownGuage.transform.localScale = new Vector3(0.0f, 1.0f, 1.0f);
                yield return StartCoroutine(Coroutine_LoadBundle(true, name, m_dicSceneUrl[name]));
                ++cnt;
                m_spriteTotalGuage.transform.localScale = new Vector3(cnt / MaxSize, 1.0f, 1.0f);
            }
        }
    }

    /// <summary>
    /// Opens the cached bundles with IsLoad false, using the same order and gauge handling as the
    /// download pass.
    /// </summary>
    IEnumerator Coroutine_CheckAssetBundle()
    {
        if (m_dicCheckResourceUrl.Count > 0)
        {
            float MaxSize = m_dicCheckResourceUrl.Count;
            int cnt = 0;
            foreach (string name in m_dicCheckResourceUrl.Keys)
            {
                m_SpriteDownGuage.transform.localScale = new Vector3(0.0f, 1.0f, 1.0f);
                yield return Coroutine_LoadBundle(false, name, m_dicCheckResourceUrl[name], false);
                ++cnt;
                m_spriteTotalGuage.transform.localScale = new Vector3(cnt / MaxSize, 1.0f, 1.0f);
            }
        }
        if (m_dicCheckSceneUrl.Count > 0)
        {
            float MaxSize = m_dicCheckSceneUrl.Count;
            int cnt = 0;
            foreach (string name in m_dicCheckSceneUrl.Keys)
            {
                m_SpriteDownGuage.transform.localScale = new Vector3(0.0f, 1.0f, 1.0f);
                yield return Coroutine_LoadBundle(true, name, m_dicCheckSceneUrl[name], false);
                ++cnt;
                m_spriteTotalGuage.transform.localScale = new Vector3(cnt / MaxSize, 1.0f, 1.0f);
            }
        }
    }

    /// <summary>
    /// Shows table loading progress on the same total gauge the bundle passes used.
    /// </summary>
    public void SetTableLoadDisplay(int Cur, int Max)
    {
        m_labelExplain.text = Helper.GetAppendString("DataLoading : {0}/{1}", Cur.ToString(), Max.ToString());

        // Float division: Cur 3 of Max 12 gives a scale of 0.25. A Max of 0 does not throw but
        // gives infinity or NaN.
        float guage = (float)Cur / (float)Max;
        m_spriteTotalGuage.transform.localScale = new Vector3(guage, 1.0f, 1.0f);
    }
    
    /// <summary>
    /// A bundle already in its dictionary is not loaded again, but its AssetBundle is still checked
    /// at the end, so a stored failed entry fails again until OnClick_ReAllDownload clears the
    /// dictionaries.
    /// </summary>
    IEnumerator Coroutine_LoadBundle(bool IsSceneLoad,  string BundleName, int Version, bool IsLoad = true)
    {
        AssetBundleInfo data = null;

        if(IsSceneLoad == true)
        {
            if(m_dicSceneBundle.TryGetValue(BundleName, out data) == false)
            {
                data = new AssetBundleInfo(IsSceneLoad);

                if (IsLoad == true)
                {
                    string fileUrl = Helper.GetAppendString("{0}{1}/{2}", m_strMainPath, Version.ToString(), BundleName);
                    // The download branch waits until the cache reports ready before LoadBundle
                    // starts.
                    while (Caching.ready == false)
                        yield return null;
                    yield return StartCoroutine(data.LoadBundle(Version, fileUrl, iScene_MaxBundleFileSizeByte));
                    // The entry is stored even when loading failed, which is why a retry has to
                    // clear the dictionaries first.
                    m_dicSceneBundle.Add(BundleName, data);
                }
                else
                {
                    // A cached bundle is opened from its saved version.
                    yield return StartCoroutine(data.LoadBundle(Version, Helper.GetAppendString("{0}{1}/{2}", m_strMainPath, Version.ToString(), BundleName), iScene_MaxBundleFileSizeByte));
                    m_dicSceneBundle.Add(BundleName, data);
                }
            }
        }else
        {
            if(m_dicResourceBundle.TryGetValue(BundleName, out data) == false)
            {
                data = new AssetBundleInfo(IsSceneLoad);

                if (IsLoad == true)
                {
                    string fileUrl = Helper.GetAppendString("{0}{1}/{2}", m_strMainPath, Version.ToString(), BundleName);
                    while (Caching.ready == false)
                        yield return null;
                    yield return StartCoroutine(data.LoadBundle(Version, fileUrl, iResource_MaxBundleFileSizeByte));
                    m_dicResourceBundle.Add(BundleName, data);
                }
                else
                {
                    // A cached bundle is opened from its saved version.
                    yield return StartCoroutine(data.LoadBundle(Version, Helper.GetAppendString("{0}{1}/{2}", m_strMainPath, Version.ToString(), BundleName), iResource_MaxBundleFileSizeByte));
                    m_dicResourceBundle.Add(BundleName, data);
                }
            }
        }

        // A bundle that could not be downloaded or opened fails the download, and ReDownload offers it again.
        if (data.AssetBundle == null)
            IsDownloadFail = true;
    }
    #endregion

    // 로딩함수
    public UnityEngine.Object LoadResource(ResourceDefine.e_PathType BundleType, string ObjectName, System.Type SysteType = null)
    {
        // Maps the path type to a bundle name and looks it up among resource bundles only. Scene
        // bundles are never searched, and a missing bundle logs an error and returns null.
        string BundleName = ResourceDefine.ResourcePath.GetAssetName(BundleType);
        AssetBundleInfo outData = null;
        if(m_dicResourceBundle.TryGetValue(BundleName, out outData) == true)
        {
            return outData.GetObject(ObjectName, SysteType);
        }else
        {
            Debug.LogErrorFormat("Resource 번들은 찾을 수 없다 : {0}", BundleName);
        }

        return null;
    }

    /// <summary>
    /// Same lookup as the overload above, by an explicit bundle name.
    /// </summary>
    public UnityEngine.Object LoadResource(string BundleName, string ObjectName, System.Type SysteType = null)
    {
        AssetBundleInfo outData = null;
        if (m_dicResourceBundle.TryGetValue(BundleName, out outData) == true)
        {
            return outData.GetObject(ObjectName, SysteType);
        }
        else
        {
            Debug.LogErrorFormat("Resource 번들은 찾을 수 없다 : {0}", BundleName);
        }

        return null;
    }

    /// <summary>
    /// Base server path. CheckPatch rebuilds it, and Coroutine_CheckProcess appends the platform
    /// folder to it.
    /// </summary>
    string m_strMainPath = string.Empty;
    /// <summary>
    /// Replaced by StartProcess before CheckPatch reads it.
    /// </summary>
    bool IsDevelop = true;

    /// <summary>
    /// Loaded bundles by name. The resource dictionary serves LoadResource, and both dictionaries
    /// are unloaded and cleared on a full redownload.
    /// </summary>
    Dictionary<string, AssetBundleInfo> m_dicResourceBundle = new Dictionary<string, AssetBundleInfo>();
    Dictionary<string, AssetBundleInfo> m_dicSceneBundle = new Dictionary<string, AssetBundleInfo>();

    /// <summary>
    /// Bundle name to the version folder it downloads from, filled from the patch lists and the
    /// full base list.
    /// </summary>
    Dictionary<string, int> m_dicResourceUrl = new Dictionary<string, int>();
    Dictionary<string, int> m_dicSceneUrl = new Dictionary<string, int>();
    /// <summary>
    /// Bundle name to the saved version of a cached bundle, reopened without a new download.
    /// </summary>
    Dictionary<string, int> m_dicCheckResourceUrl = new Dictionary<string, int>();
    Dictionary<string, int> m_dicCheckSceneUrl = new Dictionary<string, int>();
}
