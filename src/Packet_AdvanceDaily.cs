/*
 * Requests the advance daily reward for the current user and shows the result. The send side posts
 * the user UID and logs an analytics event. Receive credits today's cash, then either opens the
 * money shop when nothing remains or fills the daily reward popup from the returned list.
 */
using Gamenet;
using UnityEngine;
using System.Collections.Generic;

public class Packet_AdvanceDaily : BasePacket
{
    public Packet_AdvanceDaily()
    {
        PacketName = "takeadvencedaily";
        eProtocol = NetworkDefine.e_ProtocolID.Account_AdvanceDaily;
        IsDelayPacket = true;
    }

    protected override void GetSendData()
    {
        base.GetSendData();

        dicSendData.Add("s_UUID", Singleton<MyAccount>.Instance.UserUID);

        GoogleAnalyticsController.Instance.EventLog("InAppBilling", "OpenWindow", "AdvanceDaily", 1);
        m_SendData = FXJson.Write(dicSendData);
    }
    
    public override bool Receive()
    {
        if (!base.Receive())
            return false;

        List<Dictionary<int, int>> list_Daily = new List<Dictionary<int, int>>();
        
        object[] _oList =  GetListData("list_Daily");

        int iDay1 = 0;
        int iLastDay = 0;

        // Only the first and last entries' i_EA reach the popup: the first as day one's amount,
        // and the last minus the first as the rise.
        for(int i = 0; i < _oList.Length; ++i)
        {
            Dictionary<string, object> _Dic = _oList[i] as Dictionary<string, object>;

            Dictionary<int, int> _temp = new Dictionary<int,int>();

            int iType = GetIntData("i_Type", _Dic);
            int ia_EA = GetIntData("i_EA", _Dic);
            if (i == 0)
                iDay1 = ia_EA;
            if (i == (_oList.Length -1))
                iLastDay = ia_EA;
            
            _temp.Add(iType, ia_EA);
            list_Daily.Add(_temp);
        }

        // Credited before the remaining count is checked, so cash is added even when the shop
        // opens.
        Singleton<MyAccount>.Instance.AddCash(GetIntData("i_Today"), 2);

        if (GetIntData("i_Remain") == 0)
        {
            UI.ShopUI.Popup(ShopDefine.e_ShopMenuType.Money);
            return true;
        }

        int _iRemain = GetIntData("i_Remain");

        // -1 is treated as 0 remaining.
        if (_iRemain == -1)
            _iRemain = 0;

        // The first argument is the days left to the next 30-day mark. Example: 12 remaining gives
        // 30 - 12 = 18; 0 gives 30; 30 gives 60 - 30 = 30.
        if(UI.BattlePopup != null)
            UI.BattlePopup.SetActiveBasicDailyReward(30 * ((_iRemain / 30 )+ 1) - _iRemain, iDay1, iLastDay - iDay1, GetIntData("i_Today"), "DailyBasicDaily_Title");

        return true;
    }
}
