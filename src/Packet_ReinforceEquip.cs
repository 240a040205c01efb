/*
 * Starts a reinforce upgrade on one item and resumes its timer locally from the server's reply.
 * Receive updates gold and powder, then looks for the item first among the character's equipment
 * and then in that character's inventory, recording where it was found. The character used is the
 * one shown in the equipment inventory UI when that UI exists, and otherwise the current
 * character.
 */
using UnityEngine;

public class Packet_ReinforceEquip : BasePacket 
{
    public string sendItemUID;

    public Packet_ReinforceEquip(){
        eProtocol = NetworkDefine.e_ProtocolID.Item_Reinforce;
        this.PacketName = "reinforce";
        IsDelayPacket = true;
    }
    protected override void GetSendData()
    {
        base.GetSendData();

        dicSendData.Add("s_UUID", Singleton<MyAccount>.Instance.UserUID);
        dicSendData.Add("s_itemIndx", sendItemUID);

        GoogleAnalyticsController.Instance.EventLog("Item", "Reinforce", "Reinforce", 1);

        m_SendData = FXJson.Write(dicSendData);
    }

    public override bool Receive()
    {
        if (false == base.Receive())
            return false;

        CGooglePlayService.UnlockAchievement("ACHIEVEMENT_ID_PLACEHOLDER_REINFORCE");

        string ItemUID          = GetStringData("s_ItemIdx");
        long goldRemain         = GetLongData("i_Gold");
        Singleton<MyAccount>.Instance.SetGold(goldRemain);
        
        long moneyPowder        = GetLongData("i_MoneyPowder");
        Singleton<MyAccount>.Instance.SetMoneyPowder(moneyPowder);

        long RemainTime         = GetLongData("l_Time");
        float remainTime        = Helper.GetRemainTime(RemainTime);



        ObjectDefine.BaseCharacterInfo baseCharInfo;
        //합성 UI
        if (UI.EquipInven != null)
        {
            baseCharInfo = UI.EquipInven.GetCurrentUIChar();
        }
            //일반 UI
        else
        {
            baseCharInfo = Singleton<MyCharacter>.Instance.CurrentCharInfo;
        }

        ItemDefine.Equip upgradeItem = baseCharInfo.GetEquipment(ItemUID);
        ItemDefine.e_ItemLocationType location = ItemDefine.e_ItemLocationType.Equip;
        
        if (upgradeItem == null)
        {
            // When the item is found in the inventory instead, location becomes Inventory even if
            // the item is not equipable and upgradeItem stays null.
            CharInventory inven = Singleton<MyInventory>.Instance.GetInventory(baseCharInfo.CharacterUID);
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
            // ResumeUpgrade receives the remaining time, the reinforce mode and where the item
            // lives. The button state is refreshed only while the inventory UI is shown.
            upgradeItem.ResumeUpgrade(remainTime, ItemDefine.e_UpgradeMode.Reinforce, location);

            if (UI.EquipInven != null && UI.EquipInven.IsShow())
            {
                UI.EquipInven.UpdateInvenItemBtnState(upgradeItem);
            }
        }
        // This flag is set whether or not the item was found.
        Singleton<MyInventory>.Instance.CheckCompleteItem = true;
        return true;
    }
}
