/*
 * Requests the PvP battle log for the given Option, appends each entry to MyPvpInfo's history, and
 * then refreshes the history UI if it exists. Entries that are not dictionaries are skipped. An
 * empty list leaves both the history and the UI untouched.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Packet_PvpHistory : BasePacket 
{
	public int	Option;
    public Packet_PvpHistory(){
        PacketName		= "battlelogs";
        eProtocol		= NetworkDefine.e_ProtocolID.Pvp_History;
        IsDelayPacket	= true;
    }
    protected override void GetSendData()
    {
    	base.GetSendData();
		
		
		dicSendData.Add(	"s_UUID",	Singleton<MyAccount>.Instance.UserUID);
		dicSendData.Add(	"i_Option",	Option);

		m_SendData = FXJson.Write(dicSendData);
    }
    
    public override bool Receive()
    {
        if (false == base.Receive())
			return false;

		
		object[] listInfo		= GetListData("list_Logs");

		if(listInfo.Length > 0){
			for (int i = 0; i < listInfo.Length; i++)
			{
				Dictionary<string, object> dictData = listInfo[i] as Dictionary<string, object>;

				if(dictData != null){
					PvpDefine.PvpHistory historyInfo = new PvpDefine.PvpHistory();

					historyInfo.TargetNickName  = GetStringData("strNickName"	, dictData);
					historyInfo.TargetTableIndex= GetIntData("iIndex"			, dictData);
					historyInfo.TargetScore		= GetIntData("iPoint"			, dictData);
					historyInfo.GetScore		= GetIntData("iGetPoint"		, dictData);

					historyInfo.GetGold			= GetLongData("iGetGold"		, dictData);
					historyInfo.GetPowder		= GetIntData("iGetPowder"		, dictData);

					historyInfo.TargetRank		= GetIntData("iRank"			, dictData);
					historyInfo.IsWin			= GetIntData("iWin"				, dictData) == 1 ? true : false;

					long time = GetLongData("lTime", dictData);
					// lTime is a count of milliseconds since the Unix epoch. The base DateTime has
					// an unspecified kind, which ToLocalTime treats as UTC. So 86400000 gives 2
					// January 1970 at 00:00 UTC, shown in local time using the current culture's
					// format.
					historyInfo.strTime = new System.DateTime(1970, 1, 1, 0, 0, 0).AddMilliseconds(Convert.ToDouble(time) ).ToLocalTime().ToString();

					Singleton<MyPvpInfo>.Instance.AddHistory(historyInfo);
				}
			}
			if(UI.PvpRank_History != null)
			{
				UI.PvpRank_History.UpdateHistory();
			}
		}

		return true;
    }
}
