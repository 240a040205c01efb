/*
 * Starts a grade upgrade on one item and resumes its timer from the reply. Receive follows the
 * same lookup as the reinforce packet, but it always uses the current character and the default
 * inventory, and it passes the Grade upgrade mode.
 */
using UnityEngine;

public class Packet_UpgradeEquip : BasePacket 
{
    public string sendItemUID;
    public Packet_UpgradeEquip(){
        eProtocol = NetworkDefine.e_ProtocolID.Item_Upgrade;
        this.PacketName = "upgrade";
        IsDelayPacket = true;
    }
    protected override void GetSendData()
    {
        base.GetSendData();
        dicSendData.Add("s_UUID", Singleton<MyAccount>.Instance.UserUID);
        dicSendData.Add("s_itemIndx", sendItemUID);

        m_SendData = FXJson.Write(dicSendData);

    }
    
    public override bool Receive()
    {
        if (false == base.Receive())
        {
            return false;
        }
        
        string ItemUID          = GetStringData("s_ItemIdx");
        long goldRemain         = GetLongData("i_Gold");
        Singleton<MyAccount>.Instance.SetGold(goldRemain);
        
        long moneyPowder        = GetLongData("i_MoneyPowder");
        Singleton<MyAccount>.Instance.SetMoneyPowder(moneyPowder);

        // remainTime is read here and passed on to ResumeUpgrade below.
        long RemainTime         = GetLongData("l_Time");
        float remainTime        = Helper.GetRemainTime(RemainTime);



        // Only CurrentCharInfo is searched, never the character shown in the inventory UI.
        ObjectDefine.BaseCharacterInfo baseCharInfo = Singleton<MyCharacter>.Instance.CurrentCharInfo;
        ItemDefine.Equip upgradeItem = baseCharInfo.GetEquipment(ItemUID);
        ItemDefine.e_ItemLocationType location = ItemDefine.e_ItemLocationType.Equip;

        // The item is searched among the equipment first. When it is found in the inventory
        // instead, location becomes Inventory even if the item is not equipable.
        if (upgradeItem == null)
        {
            CharInventory inven = Singleton<MyInventory>.Instance.GetInventory();
            ItemDefine.InvenItem upItem = inven.GetItem(ItemUID);
            if (upItem != null )
            {
                if (upItem.BaseInfo.bEquipable)
                {
                    upgradeItem = upItem.BaseInfo as ItemDefine.Equip;
                }
                location = ItemDefine.e_ItemLocationType.Inventory;
            }
        }
        if (upgradeItem != null)
        {
            upgradeItem.ResumeUpgrade(remainTime, ItemDefine.e_UpgradeMode.Grade, location);

            // The inventory button is refreshed only while the equipment inventory is shown.
            if (UI.EquipInven.IsShow())
            {
                UI.EquipInven.UpdateInvenItemBtnState(upgradeItem);
            }
        }
        // CheckCompleteItem is set after every successful reply, whether or not the item was
        // found.
        Singleton<MyInventory>.Instance.CheckCompleteItem = true;

        return true;
    }
}
