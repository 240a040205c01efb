/*
 * Asks the server to switch to the current character slot. Inside the Battle scene, it then pauses
 * the game and swaps the character.
 */
using UnityEngine;




public class Packet_CharacterChange : BasePacket
{
	public Packet_CharacterChange()
	{
		eProtocol		= NetworkDefine.e_ProtocolID.Battle_CharChange;		
		PacketName		= "setcharacter";		
		IsDelayPacket	= true;
	}

	protected override void GetSendData()
	{
		base.GetSendData();
		
		dicSendData.Add("s_UUID", Singleton<MyAccount>.Instance.UserUID);		
		
		// A slot past the last opened one falls back to 0 before sending; for example, current
		// slot 3 with LastOpenSlot 1 sends 0.
		if(Singleton<MyCharacter>.Instance.CurrentCharacterSlot > Singleton<MyCharacter>.Instance.LastOpenSlot)
			Singleton<MyCharacter>.Instance.SetCurrentCharSlot(0);		

		dicSendData.Add("i_Slot", Singleton<MyCharacter>.Instance.CurrentCharacterSlot);		
		
		m_SendData = FXJson.Write(dicSendData);		
	}

	public override bool Receive()
	{
		if(base.Receive() == false)
			return false;


		if(Singleton<SceneLoadingManager>.Instance.CurrentSceneType == GameDefine.e_SceneType.Battle)
		{
			Singleton<GameManager>.Instance.PauseGame();		

			Singleton<BattleScene>.Instance.CharacterChange();				
		}

		return true;
	}
}
