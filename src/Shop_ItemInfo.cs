/*
 * Execute, the escape handler, calls Close, which has an empty body. The fields hold references
 * for an item's grade, icon, name, description and up to three stats.
 */
using UnityEngine;

public class Shop_ItemInfo : MonoBehaviour, IEscProcessor 
{
    private static int MaxEquipStat = 3;

    private ItemDefine.Equip m_Equip;
    private UISprite m_ItemGradeIcon;
    private UISprite m_ItemIcon;
    private UILabel m_Grade;
    private UILabel m_ItemName;
    private UILabel m_ItemDesc;
    private EquipStatInfo[] m_EquipStats = new EquipStatInfo[MaxEquipStat];


    public void Close()
    {
    }

    public void Execute()
    {
        Close();
    }
}
