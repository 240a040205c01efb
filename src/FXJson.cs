/*
 * Thin static wrappers over JsonFx that turn string-keyed dictionaries and lists into JSON text,
 * parse JSON back into a dictionary, and look up keys in it.
 */
using System.Collections.Generic;

using UnityEngine;

using JsonFx.Json;


public class FXJson {
    public FXJson() {
    }

    public static string Write(Dictionary<string, object> dic) {
        return JsonWriter.Serialize(dic);
    }

    public static string WriteList(List<object> list) {
        return JsonWriter.Serialize(list);
    }

    public static Dictionary<string, object> Read(string Data) {
        return JsonReader.Deserialize<Dictionary<string, object>>(Data);
    }

    /// <summary>
    /// A missing key logs an error and returns null, the same result as a key stored with null, so
    /// FindKey tells the two apart without logging.
    /// </summary>
    public static object GetValue(Dictionary<string, object> Parent, string strKey) {
        object Value = null;

        if (Parent.TryGetValue(strKey, out Value) == false) {
            Debug.LogErrorFormat("### JSonData Cannot Find Key : {0} ###", strKey);
        }

        return Value;
    }

    public static bool FindKey(Dictionary<string, object> Parent, string strKey) {
        return Parent.ContainsKey(strKey);
    }
}
