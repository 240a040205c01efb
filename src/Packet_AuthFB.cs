/*
 * Logs in with the stored SNS token, sent with the bundle version and i_Type 1, and loads the
 * account from the reply. Receive follows the same order as Packet_Auth: UID, analytics, push,
 * characters, combo slots, currencies and normal battle progress, then either the character scene
 * or the PvP ready status. Unlike Packet_Auth, it keeps the stored tokens and does not call
 * SetIsConnect before loading the character scene.
 */
using Gamenet;
using UnityEngine;
using System.Collections.Generic;

public class Packet_AuthFB : BasePacket
{
    public Packet_AuthFB()
    {
        eProtocol = NetworkDefine.e_ProtocolID.Account_LoginFB;
        PacketName = "AuthSNS";
        IsDelayPacket = true;
    }

    protected override void GetSendData()
    {
        base.GetSendData();

        dicSendData.Add("s_Token", MyPlayerPrefs.LoadFacebookToken());

        if(GameManager.IsAssetBundle)
            dicSendData.Add("s_Ver", AssetBundleManager.ApkVer);
        else
            dicSendData.Add("s_Ver", 0);

        dicSendData.Add("i_Type", 1);
 
        m_SendData = FXJson.Write(dicSendData);
    }
    
    public override bool Receive()
    {
        if (!base.Receive())
            return false;

        string UID = GetStringData("s_UUID");
        Singleton<MyAccount>.Instance.SetUserUID(UID);

        // Analytics 코드 삽입
        GoogleAnalyticsController.Instance.SetUserID(UID);
        GoogleAnalyticsController.Instance.EventLog("Login", "Auth", "FaceBook", 1);
        // Analytics 코드 삽입

        IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.setUserId(UID);
        IgaworksUnityAOS.IgaworksUnityPluginAOS.LiveOps.initialize();
        // A missing push preference reads as 0 and pauses push.
        if (PlayerPrefs.GetInt("push") == 0)
            IgaworksUnityAOS.IgaworksUnityPluginAOS.LiveOps.pause();

        string NickName = GetStringData("s_NickName");

        Singleton<MyCharacter>.Instance.SetCurrentCharSlot(GetIntData("i_CurrentCharacter"));
        Singleton<MyCharacter>.Instance.SetLastOpenSlot(GetIntData("i_Unlock"));

        // Keys "0" to "Count-1" give the owned character indices.
        Dictionary<string, object> dic = GetSubDictory("list_OwnPlayers");
        for (int i = 0; i < dic.Count; ++i)
        {
            string sIndex = GetStringData(i.ToString(), dic);
            Singleton<MyCharacter>.Instance.AddCharIndex(sIndex);
        }
        dic.Clear();

        dic = GetSubDictory("list_ComboBox");
        for(int i = 0; i < 5; ++i)
        {
            string key_Rate = Helper.GetAppendString("f_probability{0}", i.ToString());
            string key_Level = Helper.GetAppendString("i_upgrade{0}", i.ToString());

            Singleton<MyAccount>.Instance.SetComboSlotInfo((GameDefine.e_ComboBoxSlotType)i, GetFloatData(key_Rate, dic), GetIntData(key_Level, dic));
        }

        Singleton<MyAccount>.Instance.SetGold(GetLongData("i_MoneyGold"), 2);
        Singleton<MyAccount>.Instance.SetMoneyPowder(GetIntData("i_MoneyPowder"), 2);
        Singleton<MyAccount>.Instance.SetMoneyEssence(GetIntData("i_MoneyEssence"));
        Singleton<MyAccount>.Instance.SetCash(GetIntData("i_Cash"), 2);
        Singleton<MyAccount>.Instance.SetTotalTimeleapCount(GetIntData("i_Timeleap"));

        // SetCurLevel also recomputes the area for the loaded level.
        Singleton<MyAccount>.Instance.BattleNormalInfo.SetCurLevel(GetIntData("i_Stage"));
        Singleton<MyAccount>.Instance.BattleNormalInfo.SetMaxLevel(GetIntData("i_MaxStage"));
        Singleton<MyAccount>.Instance.BattleNormalInfo.SetTotalKillMonster(GetIntData("i_Enemy"));

        Singleton<MyAccount>.Instance.SetHardCoreTicket(GetIntData("i_Ticket"), false);

        Singleton<AdRewardInfo>.Instance.SetRemainAdCount(GetIntData("i_RemainAdsCount"));

        Singleton<MyPvpInfo>.Instance.SetProgressLeague((PvpDefine.e_LeagueType)GetIntData("i_Rank"));

        Singleton<MyAccount>.Instance.SetAutoSell(GetIntData("i_AutoSell"), true);

        // An empty nickname, or one equal to the UID, means no name is set yet.
        if (NickName == string.Empty || UID == NickName)
        {
            Singleton<SceneLoadingManager>.Instance.LoadScene(GameDefine.e_SceneType.Character);
        }
        else
        {
            Singleton<MyAccount>.Instance.SetNickName(NickName);
            Singleton<NetworkManager>.Instance.Send_PvpReadyStatus();
        }

        return true;
    }
}
