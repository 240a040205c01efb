using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 리소스 매니져
/// </summary>
public class ResourceManager : Singleton<ResourceManager>
{
    public ResourceManager()
    {
    }

    // 해당 BundleLoader를 받은 오브젝트들을 불러 왔을때
    // 오브젝트가 Bundle에서 해제되면서 Reference에서 else가 아닌
    //해당 오브젝트 BundleLoader소속 되어있지 않아 Object가 Invalid하게 되어 해당 BundleLoader를 미리 저장 해야함
    private Object BundleLoadObj = null;

    // 현재 로딩된 오브젝트 정보 리스트
    private Dictionary<string, Object> m_dicLoadObject = new Dictionary<string, Object>();

    #region virtual Function
    /// <summary>
    /// Only empties the path cache; the assets themselves stay loaded until Unity unloads them, and
    /// the next GetObject call for a path loads it again.
    /// </summary>
    public override void Release() 
    {
        m_dicLoadObject.Clear();
    }

    /// <summary>
    /// Release runs first so a repeated Init starts from an empty cache before the singleton object
    /// is set up again.
    /// </summary>
    public override void Init() 
    {
        Release();

        base.Init();
        thisGameObject.name = "ResourceManager";
        DontDestroyOnLoad(thisGameObject);
    }

    #endregion //virtual Function

    /// <summary>
    /// 로딩된 리소스를 추가한다.
    /// </summary>
    /// <param name="strPath"></param>
    /// <param name="Obj"></param>
    private bool AddLoadObject(string strPath, Object Obj)
    {
        // The first object stored for a path is kept; a second add for the same path is refused
        // and returns false.
        if ( m_dicLoadObject.ContainsKey( strPath ) )
            return false;

        m_dicLoadObject.Add(strPath, Obj);
        return true;
    }

    /// <summary>
    /// 해당 경로의 에셋을 로드한다.
    /// </summary>
    /// <param name="eType"></param>
    /// <param name="strFilename"></param>
    /// <returns></returns>
    public Object GetObject(ResourceDefine.e_PathType eType, string strFilename, System.Type type = null)
    {
        // In asset bundle mode the local cache and Resources folder are bypassed entirely, so
        // nothing loaded this way is ever stored in m_dicLoadObject.
        if (GameManager.IsAssetBundle)
            return Singleton<AssetBundleManager>.Instance.LoadResource(eType, strFilename, type);

	    string strFullpath = ResourceDefine.ResourcePath.GetPath(eType, strFilename);
		// The cache is keyed by full path only, not by type, so a path first loaded with one type
		// returns that same object when later asked for with another type.
		if ( m_dicLoadObject.ContainsKey( strFullpath ) ) //이미 로드한 리소스 
			return m_dicLoadObject[strFullpath];

        Object Obj = null;
        if (type != null)
            Obj = Resources.Load(strFullpath, type);
        else
            Obj = Resources.Load(strFullpath);

		// Failed loads are not cached, so a missing asset hits Resources.Load again on every call.
		if ( Obj != null )
			AddLoadObject( strFullpath, Obj );

	    return Obj;
    }

    /// <summary>
    /// 해당 경로의 GameObject 리턴
    /// </summary>
    /// <param name="eType"></param>
    /// <param name="strFilename"></param>
    /// <returns></returns>
    public GameObject GetGameObject(ResourceDefine.e_PathType eType, string strFilename)
    {
        Object Obj = GetObject(eType, strFilename);
        // The as cast yields null when the asset exists but is of another type, so callers cannot
        // tell "missing" from "wrong type".
        return Obj != null ? Obj as GameObject : null;
    }

    /// <summary>
    /// 해당 경로의 Texture 리턴
    /// </summary>
    /// <param name="eType"></param>
    /// <param name="strFilename"></param>
    /// <returns></returns>
    public Texture GetTexture(ResourceDefine.e_PathType eType, string strFilename)
    {
        Object Obj = GetObject(eType, strFilename);
        return Obj != null ? Obj as Texture : null;
    }

    /// <summary>
    /// 해당 경로 Texture2D 리턴
    /// </summary>
    /// <param name="eType"></param>
    /// <param name="strFilename"></param>
    /// <returns></returns>
    public Texture2D GetTexture2D(ResourceDefine.e_PathType eType, string strFilename)
    {
        Object Obj = GetObject(eType, strFilename);
        return Obj != null ? Obj as Texture2D : null;
    }

    /// <summary>
    /// 해당 경로의 Material 리턴
    /// </summary>
    /// <param name="eType"></param>
    /// <param name="strFilename"></param>
    /// <returns></returns>
    public Material GetMaterial(ResourceDefine.e_PathType eType, string strFilename)
    {
        Object Obj = GetObject(eType, strFilename);
        return Obj != null ? Obj as Material : null;
    }

    /// <summary>
    /// 해당 경로의 TextAsset 리턴
    /// </summary>
    /// <param name="eType"></param>
    /// <param name="strFilename"></param>
    /// <returns></returns>
    public TextAsset GetTextAsset(ResourceDefine.e_PathType eType, string strFilename)
    {
        Object Obj = GetObject(eType, strFilename);
        return Obj != null ? Obj as TextAsset : null;
    }

    /// <summary>
    /// 해당 경로의 Font 리턴
    /// </summary>
    /// <param name="eType"></param>
    /// <param name="strFilename"></param>
    /// <returns></returns>
    public Font GetFont(ResourceDefine.e_PathType eType, string strFilename)
    {
        Object Obj = GetObject(eType, strFilename);
        return Obj != null ? Obj as Font : null;
    }
}
