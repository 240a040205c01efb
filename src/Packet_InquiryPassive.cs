/*
 * Requests a character's passive buffs and applies them to that character's battle info.
 * GetSendData records CharIdx in MyCharacter.RequireCharIndex, and Receive reads it back to find
 * the player slot. Receive clears that index on failure and on success, so a later request starts
 * empty. After applying the buffs, Receive updates the player object in that slot and then asks
 * MyCharacter to request character info.
 */
using UnityEngine;
using System.Collections.Generic;

public class Packet_InquiryPassive : BasePacket {

    public string CharIdx;
    public Packet_InquiryPassive() {
        eProtocol       = NetworkDefine.e_ProtocolID.Passive_Inquiry;
        PacketName      = "inquirypassive";
        IsDelayPacket   = true;
    }

    protected override void GetSendData()
    {
        base.GetSendData();
        
        dicSendData.Add(    "s_charIdx", 	CharIdx);
        m_SendData = FXJson.Write(dicSendData);

        Singleton<MyCharacter>.Instance.RequireCharIndex = CharIdx;
    }
    
    public override bool Receive ()
    {
        if (false == base.Receive())
        {            
            Singleton<MyCharacter>.Instance.RequireCharIndex = string.Empty;
            return false;
        }

        int requestSlot = Singleton<MyCharacter>.Instance.GetPlayerSlot(Singleton<MyCharacter>.Instance.RequireCharIndex);
        ObjectDefine.BaseCharacterInfo battleCharInfo = Singleton<MyCharacter>.Instance.GetSendCharInfo();

        object[] dictBuffList   = GetListData("list_PassiveBuff");
        for (int i = 0; i < dictBuffList.Length; i++)
        {
            Dictionary<string, object> PassiveDict  = dictBuffList[i] as Dictionary<string, object>;
            
            int iKind   = GetIntData("iKind", PassiveDict);
            int iLevel  = GetIntData("iLevel", PassiveDict);
            // lTime holds either the value 1, for a passive in the Ready state, or a time that
            // Helper.GetRemainTime converts to the float passed to UpdatePassive.
            long iTime  = GetLongData("lTime", PassiveDict);
            int iStatus = GetIntData("iStatus", PassiveDict);
            
            if (battleCharInfo != null)
            {
                float sendtime;

                if(iTime == 1){
                    //Ready 상태의 Passive
                    sendtime = 0;
                }else{
                    sendtime = Helper.GetRemainTime(iTime);
                }

                // An iStatus of 1 is passed as true, and every other value is passed as false.
                battleCharInfo.UpdatePassive(iKind, iLevel, sendtime, (iStatus == 1));
            }
        }
        // This runs only when battleCharInfo is present, as in the loop above.
        if (battleCharInfo != null)
            battleCharInfo.CheckSetEffectCount();

        BattleObject player = Singleton<MyCharacter>.Instance.GetPlayer(requestSlot);
        if(player != null && battleCharInfo != null)
            player.SetBattleInfo(battleCharInfo);
            
        // The index is cleared here as it is in the failure branch, and this happens before the
        // follow-up request for character info.
        Singleton<MyCharacter>.Instance.RequireCharIndex = string.Empty;
        Singleton<MyCharacter>.Instance.RequestCharInfo();

        return true;
    }
}
