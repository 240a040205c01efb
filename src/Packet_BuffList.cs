/*
 * Requests the buff status for the account. On success, it syncs the server time offset from
 * l_Time. It then turns each server timestamp into remaining seconds with Helper.GetRemainTime:
 * two ad cooldowns, the shield time and each active buff. It ends by asking GameManager to check
 * the daily reward.
 */
using UnityEngine;
using System.Collections.Generic;

public class Packet_BuffList : BasePacket
{
	public Packet_BuffList()
	{
		PacketName		= "buffstatus";
		eProtocol		= NetworkDefine.e_ProtocolID.Buff_Status;
		IsDelayPacket	= false;
	}
	
	protected override void GetSendData()
	{
		base.GetSendData();
		
		dicSendData.Add("s_UUID", Singleton<MyAccount>.Instance.UserUID);		
		
		m_SendData = FXJson.Write(dicSendData);		
	}
	
	public override bool Receive()
	{
		if(base.Receive() == false)
			return false;
		

		Helper.setOffsetTime(GetLongData("l_Time"));



		string strAdsCoolTime = GetStringData ("l_CoolTime");
		// GetStringData gives an empty string for an absent key, and long.Parse rejects that with
		// a FormatException, so the response must carry each of these time fields.
		long lTime		= long.Parse(strAdsCoolTime);


		float fRemainTime	= Helper.GetRemainTime(lTime);



		Singleton<AdRewardInfo>.Instance.SetAdsRemainCoolTime(1, fRemainTime);



		strAdsCoolTime = GetStringData ("l_DiaCoolTime");
		lTime		= long.Parse(strAdsCoolTime);

		fRemainTime	= Helper.GetRemainTime(lTime);


		Singleton<AdRewardInfo>.Instance.SetAdsRemainCoolTime(2, fRemainTime);



		string strShieldTime = GetStringData ("l_ShieldTime");
		long lShieldTime		= long.Parse(strShieldTime);	
		float fShieldTime	= Helper.GetRemainTime(lShieldTime);
		
		Singleton<MyAccount>.Instance.SetShieldTime(fShieldTime);




		
		object[] _dicList = GetListData("list_ActiveBuff");
		
		// list_ActiveBuff must be present. An empty list keeps the current buffs. A non-empty one
		// clears them and, outside PvP, reloads each buff from its entry's own dictionary.
		if(_dicList.Length > 0)
		{
			Singleton<MyBuffInfo>.Instance.AllActiveBuffClear();
			
			if(Singleton<SceneLoadingManager>.Instance.CurrentSceneType != GameDefine.e_SceneType.Pvp)
			{
				for(int i = 0; i < _dicList.Length; i++)
				{
					Dictionary<string, object> dic = _dicList[i] as Dictionary<string, object>;

					int iIndex		= GetIntData("i_Index", dic);
					string strTime	= GetStringData("l_Time", dic);
					
					long lBuffTime		= long.Parse(strTime);

					
					float fBuffRemainTime	= Helper.GetRemainTime(lBuffTime);
					
					Singleton<MyBuffInfo>.Instance.UpdateActiveBuff(iIndex, fBuffRemainTime);
				}
			}
		}

		Singleton<GameManager>.Instance.GetIsDailyReward();

		return true;
	}
}
