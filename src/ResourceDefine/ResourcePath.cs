/*
 * Maps each e_PathType to a resource folder prefix and to a lowercase asset-group name. GetPath
 * builds a relative resource path by joining the folder prefix and the asset name. GetAssetName
 * returns the group name for a path type. The two switches cover the same path types, so a new
 * type must be added to both.
 */
using UnityEngine;

namespace ResourceDefine
{
    internal static class ResourcePath
    {
        /// <summary>
        /// No values are assigned to these static fields anywhere in this class.
        /// </summary>
        public static string MATERIAL_BODY_PATH;
        public static string MATERIAL_CLOTH_PATH;
        public static string MATERIAL_HAIR_PATH;
        public static string MATERIAL_EFFECT;
        public static string MATERIAL_WEAPON;

        public static string PREFAB_MONSTER_PATH;
        public static string PREFAB_CHARACTER_PATH;
        public static string PREFAB_EFFECT_PATH;
        public static string PREFAB_SOUND_PATH;
        public static string PREFAB_WEAPON_PATH;
        public static string PREFAB_UI_PATH;        

        public static string SOUND_PATH;
        public static string TEXTURE_PATH;
        public static string FONT;

        /// <summary>
        /// Example: Prefab_UI with "Main" yields "Prefabs/UI/Main". A type with no case keeps the
        /// empty prefix, so the result is just strName.
        /// </summary>
        public static string GetPath(e_PathType PathType, string strName)
        {
            string strRv = string.Empty;
            switch(PathType)
            {
                case e_PathType.Prefab_Sound:
                    strRv = "Prefabs/Sound/";
                    break;
                case e_PathType.Prefab_Effect:
                    strRv = "Prefabs/Effect/";
                    break;
                case e_PathType.Prefab_Character:
                    // Character prefabs sit under a Player subfolder, and monster prefabs sit
                    // under the sibling Monster folder.
                    strRv = "Prefabs/Character/Player/";
                    break;
                case e_PathType.Prefab_Monster:
                    strRv = "Prefabs/Character/Monster/";
                    break;
                case e_PathType.Prefab_Weapon:
                    strRv = "Prefabs/Weapon/";
                    break;

                case e_PathType.Prefab_UI:
                    strRv = "Prefabs/UI/";
                    break;

                case e_PathType.Texture:
                    strRv = "Texture/";
                    break;
                case e_PathType.Sound:
                    strRv = "Sound/";
                    break;
                case e_PathType.Material_Body:
                    strRv = "Materials/Body/";
                    break;
                case e_PathType.Material_Cloth:
                    strRv = "Materials/Cloth/";
                    break;
                case e_PathType.Material_Hair:
                    strRv = "Materials/Hair/";
                    break;
                case e_PathType.Material_Effect:
                    strRv = "Materials/Effect/";
                    break;
                case e_PathType.Material_Weapon:
                    strRv = "Materials/Weapon/";
                    break;
                case e_PathType.Font:
                    strRv = "Font/";
                    break;
            }
            // The prefix already ends with a slash, so the format inserts no separator.
            return Helper.GetAppendString("{0}{1}", strRv, strName);
        }

        /// <summary>
        /// Returns a fixed lowercase name for each covered path type; Prefab_Character maps to
        /// "prefabs_player", not a name containing "character".
        /// </summary>
        public static string GetAssetName(e_PathType PathType)
        {
            switch (PathType)
            {
                case e_PathType.Material_Body:
                    return "materials_body";
                case e_PathType.Material_Cloth:
                    return "materials_cloth";
                case e_PathType.Material_Hair:
                    return "materials_hair";
                case e_PathType.Material_Effect:
                    return "materials_effect";
                case e_PathType.Material_Weapon:
                    return "materials_weapon";
                case e_PathType.Prefab_Monster:
                    return "prefabs_monster";
                case e_PathType.Prefab_Character:
                    return "prefabs_player";
                case e_PathType.Prefab_Effect:
                    return "prefabs_effect";
                case e_PathType.Prefab_Sound:
                    return "prefabs_sound";
                case e_PathType.Prefab_Weapon:
                    return "prefabs_weapon";
                case e_PathType.Prefab_UI:
                    return "prefabs_ui";
                case e_PathType.Sound:
                    return "sound";
                case e_PathType.Texture:
                    return "texture";
                case e_PathType.Font:
                    return "font";
            }
            // Path types without a case give null, so callers must handle a missing name.
            return null;
        }
    }
}
