/*
 * Reports a failed stage. On success, it sets the current stage to the one the server returns and
 * restores the player's HP and idle animation. It also clears the knock state, deletes the current
 * enemy and hands control to BattleScene.ReceiveStageFail.
 */
using UnityEngine;



public class Packet_StageFail : BasePacket
{
	public Packet_StageFail()
	{
		eProtocol		= NetworkDefine.e_ProtocolID.Battle_StageFail;		
		PacketName		= "stagefail";		
		IsDelayPacket	= true;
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


		// 응답된 스테이지로 다시 로드
		Singleton<MyAccount>.Instance.BattleNormalInfo.CurLevel	= GetIntData("i_Stage");


		// HP 복구
		BattleObject	player	= Singleton<ObjectManager>.Instance.CurrentPlayer;

		// The player and the enemy may each be absent, and the matching reset is skipped in that
		// case.
		if(player != null)
		{
			player.thisStackInfo.SetMaxHp();

			player.thisAniCtrl.PlayAniClip(AnimationDefine.e_AniState.Idle, 1.0f);

			player.SetAbnormal_Knock(false);
		}

		// 몬스터 제거
		BattleObject	monster	= Singleton<ObjectManager>.Instance.CurrentEnemy;

		if(monster != null)
		{
			Singleton<ObjectManager>.Instance.DeleteEnemy();
		}


		Singleton<BattleScene>.Instance.ReceiveStageFail();

		
		return true;
	}
}
