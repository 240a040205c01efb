/*
 * Requests the PvP ranking for FindRankType and rebuilds MyPvpInfo's ranking list from the reply.
 * It then refreshes the ranking UI if that UI exists.
 */
using UnityEngine;
using System.Collections.Generic;

public class Packet_PvpRank : BasePacket 
{
	public int	FindRankType = 0;

    public Packet_PvpRank(){
        PacketName = "pvpranking1";
        eProtocol = NetworkDefine.e_ProtocolID.Pvp_Rank;
        IsDelayPacket = true;
    }
    protected override void GetSendData()
    {
    	base.GetSendData();
		
		
		dicSendData.Add("s_UUID", Singleton<MyAccount>.Instance.UserUID);
		dicSendData.Add("i_Rank", FindRankType);

		m_SendData = FXJson.Write(dicSendData);
    }
    
    public override bool Receive()
    {
        if (false == base.Receive())
        {
            return false;
        }

		// The list is cleared before parsing, so a reply with no rankers leaves it empty instead
		// of keeping the previous entries.
		Singleton<MyPvpInfo>.Instance.RankingListClear();
		// The league is taken from the reply's i_Rank, not from FindRankType. It is used both to
		// file each entry and to choose which league the UI shows.
		int FindType			= GetIntData("i_Rank");
		object[] Rankers		= GetListData("list_UserRanking");

		for (int i = 0; i < Rankers.Length; ++i) 
		{
			Dictionary<string, object> CountDictionary = Rankers[i] as Dictionary<string, object>;

			if(CountDictionary != null)
			{
				PvpDefine.PvpRankInfo Rank = new PvpDefine.PvpRankInfo();

				Rank.Ranking 	= GetIntData("iRanking"	, CountDictionary);
				Rank.Score 		= GetIntData("iPoint"	, CountDictionary);
				Rank.Nickname 	= GetStringData("strNickName", CountDictionary);
				Singleton<MyPvpInfo>.Instance.AddRankList((PvpDefine.e_LeagueType)FindType, Rank);
			}

		}

		if( UI.PvpRank_Ranking != null)
		{
			UI.PvpRank_Ranking.UpdateRankInfo((PvpDefine.e_LeagueType)FindType);
		}

		return false;
    }
}
