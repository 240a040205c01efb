using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class AssetBundleInfo {
    public AssetBundle                          AssetBundle = null;
    public int                                  iVersion = -1;
    public Dictionary<string, UnityEngine.Object> dicObject = new Dictionary<string, UnityEngine.Object>();
    public bool                                 IsSceneLoad = false;
    public AssetBundleInfo(int iVersion, AssetBundle assetBundle) {
        this.iVersion      = iVersion;
        this.AssetBundle   = assetBundle;
    }

    /// <summary>
    /// An info whose bundle LoadBundle downloads later; IsSceneLoad marks a scene bundle.
    /// </summary>
    public AssetBundleInfo(bool IsSceneLoad) {
        this.IsSceneLoad   = IsSceneLoad;
    }

    /// <summary>
    /// Downloads the bundle file at Url and opens it, finishing when the download is done. A
    /// failed download, or a file larger than MaxFileSizeByte, logs an error and leaves
    /// AssetBundle null.
    /// </summary>
    public IEnumerator LoadBundle(int Version, string Url, int MaxFileSizeByte) {
        iVersion = Version;

        using (WWW www = new WWW(Url)) {
            while (www.isDone == false)
                yield return null;

            if (www.error != null) {
                Debug.LogErrorFormat("Can not Download : {0} ({1})", Url, www.error);
                yield break;
            }

            if (www.bytes.Length > MaxFileSizeByte) {
                Debug.LogErrorFormat("Bundle file is too large : {0} ({1} bytes)", Url, www.bytes.Length);
                yield break;
            }

            AssetBundle = www.assetBundle;
            string name = Url.Substring(Url.LastIndexOf('/') + 1);
            // The version of each bundle kept, which the patch check reads back as "Scene_<name>" or "Resource_<name>".
            PlayerPrefs.SetInt((IsSceneLoad ? "Scene_" : "Resource_") + name, Version);
        }
    }

    public UnityEngine.Object GetObject(string Name, Type type=null) {
        // Cached by name alone: the first call's type decides later results, and a null load is
        // cached too.
        if (dicObject.ContainsKey(Name)) {
            return dicObject[Name];
        }

        UnityEngine.Object o = null;
        if (type != null) {
            o = AssetBundle.LoadAsset(Name, type);
        } else {
            o = AssetBundle.LoadAsset(Name);
        }
        
        dicObject.Add(Name, o);

        return o;
    }

    public void UnLoad(bool IsAll) {
        // Passing true also destroys objects held in dicObject. A bundle whose download failed has none to unload.
        if (AssetBundle != null)
            AssetBundle.Unload(IsAll);

    }
}
