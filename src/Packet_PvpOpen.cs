/*
 * Opens the PvP screen. The reply sets the league, ranking, character slot, score and reward in
 * MyPvpInfo, and records whether a season is running. A popup is then opened according to the
 * static UIType.
 */
using UnityEngine;

public class Packet_PvpOpen : BasePacket 
{
	/// <summary>
	/// UIType is static, so the caller sets it before sending and it stays set for later packets.
	/// Values other than Rank or Normal open no popup.
	/// </summary>
	public static int	UIType;

    public Packet_PvpOpen(){
        PacketName = "openpvp";
        eProtocol = NetworkDefine.e_ProtocolID.Pvp_Open;
        IsDelayPacket = true;
    }
    protected override void GetSendData()
    {
    	base.GetSendData();
		
		
		dicSendData.Add("s_UUID", Singleton<MyAccount>.Instance.UserUID);

		m_SendData = FXJson.Write(dicSendData);
    }
    
    public override bool Receive()
    {
        if (false == base.Receive())
			return false;

		Singleton<MyPvpInfo>.Instance.SetProgressLeague((PvpDefine.e_LeagueType)GetIntData("i_Rank"));
		Singleton<MyPvpInfo>.Instance.SetCurrentRanking(GetIntData("i_MyRanking"));
		Singleton<MyPvpInfo>.Instance.SetCurrentCharSlot(GetIntData("i_PVPCharacterSlot"));
		Singleton<MyPvpInfo>.Instance.SetCurrentPvpScore(GetIntData("i_Point"));
		Singleton<MyPvpInfo>.Instance.SetCurrentPvpReward(GetIntData("i_Reward"));

		//	시즌 날짜 저장
		if(	FindKey("s_SeasonEnd") )
		{
			// This branch runs only when the reply carries s_SeasonEnd. Without that key the
			// season flag is cleared and no end time is stored.
			Singleton<MyPvpInfo>.Instance.SetIsSeason(true);
			Singleton<MyPvpInfo>.Instance.SetSeasonEndTime(GetStringData("s_SeasonEnd"));
		}
		else
		{
			Singleton<MyPvpInfo>.Instance.SetIsSeason(false);
		}

		if(UIType == (int)ObjectDefine.e_EnterPvp.Rank)//Pvp 창 : 랭킹창을 열어줌
		{
			UI.BattlePopup.SetActivePvpRank();
		}
		else if(UIType == (int)ObjectDefine.e_EnterPvp.Normal)
		{
			UI.BattlePopup.SetActivePvp();
		}
		return true;
    }
}
