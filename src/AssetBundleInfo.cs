using System;
using System.Collections.Generic;

using UnityEngine;

public class AssetBundleInfo {
    public AssetBundle                          AssetBundle = null;
    public int                                  iVersion = -1;
    public Dictionary<string, UnityEngine.Object> dicObject = new Dictionary<string, UnityEngine.Object>();
    public AssetBundleInfo(int iVersion, AssetBundle assetBundle) {
        this.iVersion      = iVersion;
        this.AssetBundle   = assetBundle;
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
        // Passing true also destroys objects held in dicObject.
        AssetBundle.Unload(IsAll);

    }
}
