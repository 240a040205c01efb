/*
 * Keeps owned items by their UID: Inventory is one dictionary of items, and CharInventory holds
 * four of them, one per item kind (Weapon, Armor, Accessory, Etc). CharInventory sends each added
 * item to the inventory of its BaseInfo.ItemKind and keeps Count, the running total across all
 * four. Count changes only through CharInventory's add, remove and clear methods, so edits made
 * straight on a returned Inventory or its DicItem leave it unchanged.
 */
using UnityEngine;
using System.Collections.Generic;

public class Inventory
{
    private Dictionary<string, ItemDefine.InvenItem>    m_DicItem = new Dictionary<string, ItemDefine.InvenItem>();

    /// <summary>
    /// The same dictionary object as m_DicItem, so changes made through it change this inventory.
    /// </summary>
    public Dictionary<string, ItemDefine.InvenItem> DicItem { get; private set; }

    public Inventory()
    {
        DicItem = m_DicItem;
    }

    public bool FindItem(string strUID)
        { return m_DicItem.ContainsKey(strUID); }

    /// <summary>
    /// A second item with a UID already present is refused with false, and the stored item stays.
    /// </summary>
    public bool AddItem(ItemDefine.InvenItem Item)
    {
        if (FindItem(Item.BaseInfo.strUID))
            { return false; }

        m_DicItem.Add(Item.BaseInfo.strUID, Item);

        return true;
    }

    public bool RemoveItem(string strUID)
    {
        if (FindItem(strUID) == false)
            { return false; }

        m_DicItem.Remove(strUID);

        return true;
    }

    /// <summary>
    /// Removes every unlocked item whose GradeLimit is at or below Grade and returns how many went.
    /// For example, Grade 2 drops unlocked items of limit 0, 1 and 2 and keeps locked ones. Keys
    /// are gathered first because a Dictionary cannot be changed while it is being enumerated.
    /// </summary>
    public int RemoveItem(int Grade)
    {
        int Count = 0;

        List<string> listDelete = new List<string>();

        foreach (var Item in m_DicItem)
        {
            ItemDefine.InvenItem info = Item.Value;

            if (info.BaseInfo.GradeLimit <= Grade &&
                info.BaseInfo.bLock == false)
            {
                listDelete.Add(Item.Key);
            }
        }

        Count = listDelete.Count;

        for (int ix = 0; ix < listDelete.Count; ++ix)
        {
            m_DicItem.Remove(listDelete[ix]);
        }

        listDelete.Clear();

        return Count;
    }

    public ItemDefine.InvenItem GetItem(string strUID)
    {
        ItemDefine.InvenItem Info = null;
        m_DicItem.TryGetValue(strUID, out Info);

        return Info;
    }

    /// <summary>
    /// Only replaces an existing UID; an unknown UID returns false and adds nothing.
    /// </summary>
    public bool UpdateItem(ItemDefine.InvenItem Item)
    {
        if (FindItem(Item.BaseInfo.strUID) == false)
        { return false; }

        m_DicItem[Item.BaseInfo.strUID] = Item;

        return true;
    }

    public void ClearAll()
        { m_DicItem.Clear(); }
}

public class CharInventory
{
    private Dictionary<int, Inventory>  dicInven = new Dictionary<int, Inventory>();
    public int Count { get; private set; }

	public CharInventory()
    {
        dicInven.Add((int)ItemDefine.e_ItemKind.Weapon,         new Inventory());
        dicInven.Add((int)ItemDefine.e_ItemKind.Armor,          new Inventory());
        dicInven.Add((int)ItemDefine.e_ItemKind.Accessory,      new Inventory());
        dicInven.Add((int)ItemDefine.e_ItemKind.Etc,            new Inventory());

        Count = 0;
    }

    /// <summary>
    /// Kind is an e_ItemKind value; any kind not registered in the constructor gives null, so
    /// adding such an item returns false.
    /// </summary>
    public Inventory GetInventory(int Kind)
    {
        Inventory Info = null;

        dicInven.TryGetValue(Kind, out Info);

        return Info;
    }

    public bool FindItem(int Kind, string strUID)
    {
        Inventory Info = GetInventory(Kind);
        if (Info != null)
            { return Info.FindItem(strUID); }

        return false;
    }

    public bool AddItem(ItemDefine.InvenItem Item)
    {
        Inventory Info = GetInventory(Item.BaseInfo.ItemKind);
        if (Info != null)
        {
            bool bAdd = Info.AddItem(Item);   
            if (bAdd == true) ++Count;

            return bAdd;
        }

        return false;
    }

    public void RemoveItem(int Kind, string strUID)
    {
        Inventory Info = GetInventory(Kind);
        if (Info != null)
        {
            if (Info.RemoveItem(strUID)) --Count;
        }
    }

    /// <summary>
    /// Tries every inventory and lowers Count once for each one that held the UID.
    /// </summary>
    public void RemoveItem(string strUID)
    {
        foreach (var inven in dicInven)
        {
            if (inven.Value.RemoveItem(strUID))
            { --Count; }
        }
    }

    public void RemoveItem(int Grade)
    {
        foreach (var inven in dicInven)
        {
            // Count drops by the number each inventory reports removed.
            Count -= inven.Value.RemoveItem(Grade);
        }
    }

    public ItemDefine.InvenItem GetItem(int Kind, string strUID)
    {
        Inventory Info = GetInventory(Kind);
        if (Info != null)
            { return Info.GetItem(strUID); }

        return null;
    }

    /// <summary>
    /// Returns the first match in the dictionary's enumeration order, or null.
    /// </summary>
    public ItemDefine.InvenItem GetItem(string strUID)
    {
        foreach (var inven in dicInven)
        {
            ItemDefine.InvenItem Item = inven.Value.GetItem(strUID);

            if (Item != null)
            { return Item; }
        }

        return null;
    }

    public void ClearAll()
    {
        foreach (var inven in dicInven)
        {
            inven.Value.ClearAll();
        }

        Count = 0;
    }
}
