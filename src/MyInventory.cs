/*
 * Keeps one inventory per character UID, a list of items picked for sale, and a queue of finished
 * reinforcement results waiting to be shown. A coroutine polls the server for finished
 * reinforcements, alternating between character slots 0 and 1 through OnReceiveCheckCompleteItem.
 * Polling stops as soon as a result arrives or the equipment inventory window is open. Results are
 * shown from the head of the queue and popped once seen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ItemDefine;
using System;

public class MyInventory : Singleton<MyInventory>
{
    private Dictionary<string, CharInventory> m_dicInven = new Dictionary<string, CharInventory>();
    /// <summary>
    /// Init points this at m_dicInven itself, so both names see the same entries.
    /// </summary>
    public Dictionary<string, CharInventory> Inven { get; private set; }

    /// <summary>
    /// Entries are matched by their ToString() text against item UIDs.
    /// </summary>
    public List<System.Object> SellList = new List<System.Object>();
    private List<Equip> m_ListComplteItem = new List<Equip>();

    public bool IsAlert { get; set; }
    public bool CheckCompleteItem { get; set; }

    /// <summary>
    /// Slot whose character is checked next; alternates between 0 and 1.
    /// </summary>
    private int m_CharSlot = 0;
    /// <summary>
    /// Replies received in the current round; the round ends when this reaches 2.
    /// </summary>
    private int m_CntSend = 0;
    private int m_CntCompleted = 0;

    /// <summary>
    /// Handle of the running polling coroutine, null when none runs; StartCheckCompleteItem starts
    /// one only while it is null.
    /// </summary>
    private Coroutine m_SendCheckCompleteItem;

    public Equip ReqEquipItem { get; set; }
    public Character_InvenItem ReqInvenItem { get; set; }

    #region Public Func

    public override void Release()
    {
        base.Release();
        RemoveResultItem();
        ClearCompleteItem();
        StopAllCoroutines();
        m_SendCheckCompleteItem = null;

        m_dicInven.Clear();
        SellList.Clear();
    }

    public override void Init()
    {
        base.Init();
        this.Inven = m_dicInven;


        CheckCompleteItem = true;

        this.thisGameObject.name = "MyInventory";
        DontDestroyOnLoad(this.thisGameObject);
    }

    public CharInventory GetInventory(string CharID)
    {
        CharInventory Inven = null;
        m_dicInven.TryGetValue(CharID, out Inven);
        return Inven;
    }

    public CharInventory GetInventory()
    {
        CharInventory Inven = null;
        m_dicInven.TryGetValue(Singleton<MyCharacter>.Instance.GetCurrentCharIndex(), out Inven);
        return Inven;
    }

    /// <summary>
    /// Calling this twice for a UID keeps the first inventory.
    /// </summary>
    public void CreateInventory(string CharID)
    {
        if (m_dicInven.ContainsKey(CharID))
        {
            return;
        }
        m_dicInven.Add(CharID, new CharInventory());
    }

    public bool AddItem(string CharID, InvenItem Item)
    {
        CharInventory Inven = GetInventory(CharID);
        if (Inven != null)
        {
            return Inven.AddItem(Item);
        }
        return false;
    }

    public void ClearInven(string CharID)
    {
        // Also stops the upgrade polling coroutine and clears its handle, so
        // StartCheckCompleteItem can restart it afterwards.
        StopAllCoroutines();
        m_SendCheckCompleteItem = null;
        CharInventory Inven = GetInventory(CharID);
        if (Inven != null)
        {
            Inven.ClearAll();
        }
    }

    /// <summary>
    /// Replaces the current character's items with one level 1, grade 1 item chosen by player type.
    /// For other types Index stays 0, and an item is added only if the table has a row for it.
    /// </summary>
    public void TestCreateInvenData()
    {
        ObjectDefine.BaseCharacterInfo Info = Singleton<MyCharacter>.Instance.CurrentCharInfo;
        CharInventory Inventory = Singleton<MyInventory>.Instance.GetInventory(Info.CharacterUID);
        Inventory.ClearAll();
        int Index = 0;
        switch (Info.CurrentPlayerType())
        {
            case ObjectDefine.e_PlayerType.Lexi: Index = 600200000; break;
            case ObjectDefine.e_PlayerType.Sherin: Index = 610200000; break;
        }

        int CurChar = Singleton<MyCharacter>.Instance.GetPlayerSlot(Info.CharacterUID);
        DBDefine.CommonItemInfo CommonItem = Singleton<TableManager>.Instance.GetItemInfo(Index);
        if (CommonItem != null)
        {
            InvenItem NewItem = ItemCreator.CreateInvenItem(CommonItem.iKind, CommonItem.iType);
            NewItem.BaseInfo.strUID = Helper.GetAppendString("고유ID{0}", UnityEngine.Time.time);
            NewItem.BaseInfo.TableIndex = Index;
            NewItem.BaseInfo.Level = 1;
            NewItem.BaseInfo.Grade = 1;
            NewItem.BaseInfo.bLock = false;
            NewItem.BaseInfo.bPVPLock = false;
            NewItem.BaseInfo.OwnPlayer = CurChar;
            NewItem.Count = 1;
            ItemHelper.SetItem(Info, NewItem.BaseInfo, 0, 0, 0, 0);
            Inventory.AddItem(NewItem);
        }
    }

    public void ClearSellListInven()
    {
        for (int i = 0; i < this.SellList.Count; i++)
        {
            // Each entry's ToString() is used as the UID of the item to remove from the current
            // character's inventory; the list is emptied afterwards.
            CharInventory Inven = GetInventory();
            Inven.RemoveItem(this.SellList[i].ToString());
        }
        this.SellList.Clear();
    }

    /// <summary>
    /// Queues a finished item once, rejecting both the same object and another with the same
    /// strUID. A queued item located in the inventory sets CheckCompleteItem to false, which makes
    /// StartCheckCompleteItem do nothing.
    /// </summary>
    public void AddCompleteItem(Equip CmpltItem)
    {
        if (m_ListComplteItem.Contains(CmpltItem))
        {
            return;
        }

        for (int i = 0; i < m_ListComplteItem.Count; i++)
        {
            if (m_ListComplteItem[i].strUID == CmpltItem.strUID)
            {
                return;
            }
        }

        m_ListComplteItem.Add(CmpltItem);

        if (CmpltItem.Location == e_ItemLocationType.Inventory)
        {
            this.CheckCompleteItem = false;
        }
    }

    public void ClearCompleteItem()
    {
        m_ListComplteItem.Clear();
    }

    /// <summary>
    /// Shows only the head of the queue; RemoveResultItem pops it, so results appear one at a time
    /// in arrival order.
    /// </summary>
    public void ShowCompleteItem()
    {
        if (m_ListComplteItem.Count > 0)
        {
            Equip Item = m_ListComplteItem[0];
            if (Item != null)
            {
                if (UI.ReinforceResult != null)
                    UI.ReinforceResult.Show(Item);
            }
        }
    }

    public void RemoveResultItem()
    {
        //강화 결과 확인했으니 넘어가준다.
        if (m_ListComplteItem.Count > 0)
        {
            m_ListComplteItem.RemoveAt(0);
        }
    }

    /// <summary>
    /// Starts polling only when it is allowed, no alert is up and no coroutine is running. Each
    /// start resets the round counters and begins with the current character's slot.
    /// </summary>
    public void StartCheckCompleteItem()
    {
        if (CheckCompleteItem == false)
            return;

        if (IsAlert == true)
            return;

        if (m_SendCheckCompleteItem == null)
        {
            m_CntCompleted = 0;
            m_CntSend = 0;
            m_CharSlot = Singleton<MyCharacter>.Instance.CurrentCharacterSlot;

            m_SendCheckCompleteItem = StartCoroutine(Coroutine_SendCheckCompleteItem());
        }
    }

    IEnumerator Coroutine_SendCheckCompleteItem()
    {
        while (true)
        {
            // An open equipment inventory window ends the coroutine and clears its handle, so
            // polling can be started again later.
            bool bInven = (UI.EquipInven != null && UI.EquipInven.gameObject.activeSelf);
            // At the start of a round, sends a check for m_CharSlot and then waits 60 real-time
            // seconds; while a round is still waiting for replies, it rechecks every 30 seconds.
            if (m_CntSend == 0 && bInven == false)
            {
                String CharID = Singleton<MyCharacter>.Instance.GetCharIndex(m_CharSlot); //강화 결과 체크를 위한 캐릭터 선택
                Singleton<NetworkManager>.Instance.Send_CheckCompleteItem(CharID);

                //60초 뒤에 한번더 확인
                yield return new WaitForSecondsRealtime(60.0f);
            }
            else if (bInven == false)
            {
                yield return new WaitForSecondsRealtime(30.0f);
            }
            else
            {
                m_SendCheckCompleteItem = null;
                yield break;
            }
        }
    }

    public void StopCheckCompleteItem()
    {
        // Clearing this blocks StartCheckCompleteItem until something sets it back to true.
        CheckCompleteItem = false;

        if (m_SendCheckCompleteItem != null)
        {
            StopCoroutine(m_SendCheckCompleteItem);
            m_SendCheckCompleteItem = null;
            Helper.Log("강화 완료 확인 종료");
        }
    }

    /// <summary>
    /// Handles one check reply. Example starting at slot 0: the coroutine asks about slot 0; a
    /// false reply moves to slot 1, sets m_CntSend to 1 and asks about slot 1. A second false reply
    /// moves back to slot 0, and m_CntSend reaches 2 and resets, so the next round waits for the
    /// coroutine. A true reply stops polling at once.
    /// </summary>
    public void OnReceiveCheckCompleteItem(bool bComplete)
    {
        if (++m_CharSlot == 2)
        {
            m_CharSlot = 0;
        }

        if (bComplete)
        {
            // The count was reset to 0 at start, so after the increment it is at least 1 and this
            // branch always stops polling.
            if (++m_CntCompleted > 0)
            {
                //완료된 장비가 있다면 정지
                StopCheckCompleteItem();
                return;
            }
        }

        if (++m_CntSend == 2)
        {
            //모든 캐릭터를 확인했다면 정지하지 않는다.
            m_CntSend = 0;
            return;
        }

        String CharID = Singleton<MyCharacter>.Instance.GetCharIndex(m_CharSlot); //강화 결과 체크를 위한 캐릭터 선택
        Singleton<NetworkManager>.Instance.Send_CheckCompleteItem(CharID);
    }

    /// <summary>
    /// Drops queued results whose strUID matches any entry's ToString(). Indices are sorted and
    /// removed from the highest down, so each RemoveAt leaves the lower indices still valid.
    /// </summary>
    public void RemoveFromSellList(List<System.Object> listSell)
    {
        List<int> listRemoveIndex = new List<int>();

        for (int i = 0; i < listSell.Count; i++)
        {
            object obj = listSell[i];

            for (int j = 0; j < m_ListComplteItem.Count; j++)
            {
                Equip complteItem = m_ListComplteItem[j];

                if (complteItem.strUID == obj.ToString())
                {
                    listRemoveIndex.Add(j);
                }
            }
        }

        listRemoveIndex.Sort();
        for (int i = listRemoveIndex.Count - 1; i >= 0; i--)
        {
            m_ListComplteItem.RemoveAt(listRemoveIndex[i]);
        }

        listRemoveIndex.Clear();

    }
    #endregion
}
