using UnityEngine;



public class Packet_SlotLevelUp : BasePacket
{
	
	private bool	m_bMax;

	/// <summary>
	/// bMax is sent as b_max; what the server does with it is decided there.
	/// </summary>
	public Packet_SlotLevelUp(bool bMax = false)
	{
		eProtocol		= NetworkDefine.e_ProtocolID.Battle_SlotLevelUp;		
		PacketName		= "comboboxlv";		
		IsDelayPacket	= false;

		m_bMax			= bMax;
	}
	
	public int SlotNum { private get; set; }
	
	protected override void GetSendData()
	{
		base.GetSendData();

		dicSendData.Add("s_UUID", 	Singleton<MyAccount>.Instance.UserUID);
		dicSendData.Add("i_slot", 	SlotNum);
		dicSendData.Add("b_max",	m_bMax);

		GoogleAnalyticsController.Instance.EventLog("Combo",
			SlotNum + "Slot", "RateUp");
			
		m_SendData = FXJson.Write(dicSendData);		
	}
	
	public override bool Receive()
	{
		if(base.Receive() == false)
			return false;
		
	



		int	iSlotIndex = GetIntData("i_Slot");
		
		Singleton<MyAccount>.Instance.SetComboSlotInfo((GameDefine.e_ComboBoxSlotType)iSlotIndex, 
			GetFloatData("f_ComboProbability"), GetIntData("i_SlotUpgradePrice"));

		if(UI.Battle != null)
		{
			UI.Battle.UpdateCurrentCharSlotInfo(iSlotIndex);
			// Both calls are skipped when the battle UI is not open, so it refreshes on its next
			// open.
			UI.Battle.InitUpgradeGold(Singleton<SceneLoadingManager>.Instance.CurrentSceneType);
		}

		// The server sends the new gold balance after the upgrade cost is taken.
		// Set after the slot shows its new price, so a price it no longer pays hides with its new text.
		Singleton<MyAccount>.Instance.SetGold(GetLongData("i_Gold"), 2);

		return true;
	}
}
