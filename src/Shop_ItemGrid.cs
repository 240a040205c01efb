/*
 * Lays out the shop rows for the selected menu kind and tab. Rows come from a GUI object pool that
 * Start creates from the prefab passed to SetPrefab, so SetPrefab must be called before Start.
 * UpdateShopItem recycles the current rows, spawns one Shop_Item for each table entry the current
 * hero can use, and asks the UIGrid to reposition. The other methods walk the grid's children,
 * either to find in-use combo rows or to pass ad cooldown and price updates to matching rows.
 */
using UnityEngine;
using System.Collections.Generic;

public class Shop_ItemGrid : MonoBehaviour
{
	void Awake() {

    }
    GameObject m_prefabUI = null;
    public void SetPrefab(GameObject obj)
    {
        m_prefabUI = obj;
    }

	void Start () {
        InitShopItemUIPool();
    }
 
	void InitShopItemUIPool()
    {
        Singleton<ObjectPoolManager>.Instance.CreatePool( ObjectDefine.e_ObjectPoolType.GUI, m_prefabUI, 1 );
    }

    public void UpdateShopItem(int ShopTab = (int)ShopDefine.e_ShopTabType.Free)
    {
        ClearItem();

        // The shop kind comes from the menu. The tab comes from the parameter, which defaults to
        // Free.
        int iShopTab = UI.ShopUI.Menu.GetSelectedKind();
        List<DBDefine.ShopItemInfo> Info;
        Singleton<TableManager>.Instance.GetShopItemInfo(iShopTab, ShopTab, out Info);
        if (Info != null)
        {
            var characterInfo = Singleton<MyCharacter>.Instance.CurrentCharInfo;

            for (int i = 0; i < Info.Count; ++i)
            {
                int heroType = characterInfo.GetChracterType();
                // A use type of 0 means any hero. Otherwise it must equal the current character's
                // type.
                if (Info[i].iUseType == 0 || Info[i].iUseType == heroType)
                {
                    GameObject obj = Singleton<ObjectPoolManager>.Instance.Spawn(ObjectDefine.e_ObjectPoolType.GUI, m_prefabUI, transform, Vector3.zero, Quaternion.identity);
                    if (obj != null)
                    {
                        obj.transform.localScale = Vector3.one;
                        Shop_Item item = obj.GetComponent<Shop_Item>();
                        item.SetShopItem(Info[i]);
                    }
                }
            }
        }

        // Repositioning is requested once, after all rows are added.
        GetComponent<UIGrid>().repositionNow = true;
    }

    private void ClearItem()
    {
        // Children are copied to a list first, so the set being looped over does not change while
        // rows are recycled. DetachChildren then unparents whatever is still attached.
        List<Transform> ItemList = new List<Transform>();
        for (int i = 0; i < transform.childCount; ++i)
        {
            ItemList.Add(transform.GetChild(i));
            
        }

        foreach (Transform Child in ItemList)
        {
            Singleton<ObjectPoolManager>.Instance.Recycle( ObjectDefine.e_ObjectPoolType.GUI, Child.gameObject );

            Shop_Item item = Child.gameObject.GetComponent<Shop_Item>();
            item.OnClear();
        }

        transform.DetachChildren();
        ItemList.Clear();
    }

    public Shop_Item GetInUseExComboItem(Shop_Item UseItem)
    {
        Shop_Item item = null;

        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform Child = transform.GetChild(i);
            item = Child.gameObject.GetComponent<Shop_Item>();
            // A row matches when it is InUse in the same ex slot. If the given row's use type is
            // nonzero, the match must also share that use type. For example, a use-type-2 row
            // skips an in-use row of use type 0 in the same slot and keeps searching.
            if (item != null && item.ExComboState == ShopDefine.e_ExComboState.InUse && UseItem.ixExSlot == item.ixExSlot)
            {
                if( UseItem.DBInfo.iUseType == 0 || UseItem.DBInfo.iUseType == item.DBInfo.iUseType )
                {
                    return item;
                }
            }
        }

        return null;
    }
    
    public Shop_Item GetInUseExComboItem(int ixSlot)
    {
        Shop_Item item = null;

        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform Child = transform.GetChild(i);
            item = Child.gameObject.GetComponent<Shop_Item>();
            if (item != null && item.ExComboState == ShopDefine.e_ExComboState.InUse && ixSlot == item.ixExSlot)
            {
                return item;
            }
        }

        return null;
    }

    public void SetAdsCoolTime(int Num , int Min, float fRemainTime )
    {
        for (int i = 0; i < transform.childCount; ++i)
        {
            GameObject child = transform.GetChild(i).gameObject;
            Shop_Item item = child.GetComponent<Shop_Item>();
            // Num is matched against each row's ad view value. Matched rows refresh their alert
            // after the new cooldown is drawn, which can show the alert again.
            if ( item && item.DBInfo.iAdsView == Num )
            {
                item.SetAdsCoolTime(Min, fRemainTime);
                item.UpdateAlert();
            }
        }
    }

    public void EnableAdsCoolTime( int Num,  bool bEnable = true)
    {
        for (int i = 0; i < transform.childCount; ++i)
        {
            GameObject child = transform.GetChild(i).gameObject;
            Shop_Item item = child.GetComponent<Shop_Item>();
            if (item && item.DBInfo.iAdsView == Num )
            {
                item.EnableAdsCoolTime(bEnable);
            }
        }
    }

    public void UpdatePrice()
    {
        for (int i = 0; i < transform.childCount; ++i)
        {
            GameObject child = transform.GetChild(i).gameObject;
            Shop_Item item = child.GetComponent<Shop_Item>();
            if (item)
            {
                // Rechecks affordability for each child that has a Shop_Item component.
                item.UpdatePrice();
            }
        }
    }
}
