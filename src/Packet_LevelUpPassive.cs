/*
 * Sends a passive level-up request for one character and one buff kind. On reply it stores the new
 * powder balance and starts that passive's level-up timer. GetSendData saves iKind in
 * MyCharacter.RequireBuffKind, and Receive uses that saved value, not the response, to pick the
 * passive. Receive then resets it to 100.
 */
using UnityEngine;

public class Packet_LevelUpPassive : BasePacket {

    public string CharIdx;
    public int iKind;
    public Packet_LevelUpPassive() {
        eProtocol       = NetworkDefine.e_ProtocolID.Passive_LevelUp;
        PacketName      = "passiveup";
        IsDelayPacket   = true;
    }

    protected override void GetSendData()
    {
        base.GetSendData();
        
        dicSendData.Add("s_UUID",       MyPlayerPrefs.LoadUserId());
        dicSendData.Add("s_charIdx",    CharIdx);
        dicSendData.Add("i_Kind",       iKind);

        m_SendData = FXJson.Write(dicSendData);
        
        GoogleAnalyticsController.Instance.EventLog("Passive", "LevelUp", iKind.ToString(), 1);

        Singleton<MyCharacter>.Instance.RequireCharIndex = CharIdx;
        Singleton<MyCharacter>.Instance.RequireBuffKind = iKind;
    }
    
    public override bool Receive ()
    {
        // The character info is fetched before base.Receive runs, so it is taken even when the
        // reply is then rejected.
        ObjectDefine.BaseCharacterInfo batchInfo = Singleton<MyCharacter>.Instance.GetSendCharInfo();

        if (false == base.Receive())
            return false;

        long moneyPowder        = GetLongData("i_Powder");
        Singleton<MyAccount>.Instance.SetMoneyPowder(moneyPowder);

        int iLevel              = GetIntData("iLevel");
        long lCompleteTime      = GetLongData("lCompleteTime");

        if (batchInfo != null)
        {
            // The completion time from the server is converted by Helper.GetRemainTime into the
            // remaining time that LevelUpPassive receives, together with the saved buff kind.
            float sendtime = Helper.GetRemainTime(lCompleteTime);
            batchInfo.LevelUpPassive(Singleton<MyCharacter>.Instance.RequireBuffKind, sendtime );
        } 
        
        Singleton<MyCharacter>.Instance.RequireBuffKind = 100;

        return true;
    }
}
