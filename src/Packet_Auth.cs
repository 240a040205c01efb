/*
 * Logs in with the locally stored user id and loads the account from the reply. GetSendData sends
 * the id with the bundle version, or 0 without asset bundles. Receive stores the returned UID,
 * starts push and analytics with it, and fills characters, combo slots, currencies and normal
 * battle progress. It then goes to character creation when no nickname is set, or else sends the
 * PvP ready status.
 */
using Gamenet;
using UnityEngine;
using System.Collections.Generic;

public class Packet_Auth : BasePacket
{
    public Packet_Auth()
    {
        eProtocol = NetworkDefine.e_ProtocolID.Account_Login;
        PacketName = "Auth";
        IsDelayPacket = true;
    }

    protected override void GetSendData()
    {
        base.GetSendData();

        dicSendData.Add("s_UUID", MyPlayerPrefs.LoadUserId());

        if (GameManager.IsAssetBundle)
            dicSendData.Add("s_Ver", AssetBundleManager.ApkVer);
        else
            dicSendData.Add("s_Ver", 0);
 
        m_SendData = FXJson.Write(dicSendData);
    }
    
    public override bool Receive()
    {
        if (!base.Receive())
            return false;

        string UID = GetStringData("s_UUID");
        Singleton<MyAccount>.Instance.SetUserUID(UID);

        IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.setUserId(UID);
        IgaworksUnityAOS.IgaworksUnityPluginAOS.LiveOps.initialize();
        // GetInt returns 0 for a missing key, so push stays paused until the preference holds
        // another value.
        if (PlayerPrefs.GetInt("push") == 0)
            IgaworksUnityAOS.IgaworksUnityPluginAOS.LiveOps.pause();

        // Analytics 코드 삽입
        GoogleAnalyticsController.Instance.SetUserID(UID);
        GoogleAnalyticsController.Instance.EventLog("Login", "Auth", "Guest", 1);
        // Analytics 코드 삽입

        if (UID.Equals(GetStringData("s_Token")))
        {
            // Reached when the returned token equals the UID; both stored SNS tokens are then
            // dropped.
            PlayerPrefs.DeleteKey("FBToken");
            PlayerPrefs.DeleteKey("GoogleToken");
        }

        string NickName = GetStringData("s_NickName");

        Singleton<MyCharacter>.Instance.SetCurrentCharSlot(GetIntData("i_CurrentCharacter"));
        Singleton<MyCharacter>.Instance.SetLastOpenSlot(GetIntData("i_Unlock"));

        // Owned characters are keyed "0" to "Count-1" and read in order.
        Dictionary<string, object> dic = GetSubDictory("list_OwnPlayers");
        for (int i = 0; i < dic.Count; ++i)
        {
            string sIndex = GetStringData(i.ToString(), dic);
            Singleton<MyCharacter>.Instance.AddCharIndex(sIndex);
        }
        dic.Clear();

        dic = GetSubDictory("list_ComboBox");
        // Five combo slots, each with a rate under f_probabilityN and a level under i_upgradeN.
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

        // SetCurLevel also recomputes the area info for the loaded level.
        Singleton<MyAccount>.Instance.BattleNormalInfo.SetCurLevel(GetIntData("i_Stage"));
        Singleton<MyAccount>.Instance.BattleNormalInfo.SetMaxLevel(GetIntData("i_MaxStage"));
        Singleton<MyAccount>.Instance.BattleNormalInfo.SetTotalKillMonster(GetIntData("i_Enemy"));

        Singleton<AdRewardInfo>.Instance.SetRemainAdCount(GetIntData("i_RemainAdsCount"));

        Singleton<MyAccount>.Instance.SetHardCoreTicket(GetIntData("i_Ticket"), false);

        Singleton<MyPvpInfo>.Instance.SetProgressLeague((PvpDefine.e_LeagueType)GetIntData("i_Rank"));

        Singleton<MyAccount>.Instance.SetAutoSell(GetIntData("i_AutoSell"), true);

        // A missing nickname, or one equal to the UID, marks the UI as not connected and opens the
        // character scene.
        if (NickName == string.Empty || UID == NickName)
        {
            Singleton<UIManager>.Instance.SetIsConnect(false);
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
