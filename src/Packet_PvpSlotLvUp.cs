/*
 * Upgrades one PvP combo slot. The request sends Slot and IsMax. The reply sets the gold and the
 * slot's new probability and price in MyAccount, and then refreshes the PvP UI when it exists.
 */
using UnityEngine;

public class Packet_PvpSlotLvUp : BasePacket 
{
    public Packet_PvpSlotLvUp(){
        PacketName = "pvpcomboboxlv";
        eProtocol = NetworkDefine.e_ProtocolID.Pvp_SlotUp;
        IsDelayPacket = true;
    }
    
    /// <summary>
    /// Slot and IsMax can be set by callers, but they are read only inside this class.
    /// </summary>
    public int Slot
    {
    	private get;set;
    }

    public bool IsMax
    {
    	private get;set;
    }

    protected override void GetSendData()
    {
    	base.GetSendData();
		
		dicSendData.Add("s_UUID",	Singleton<MyAccount>.Instance.UserUID);
		dicSendData.Add("i_slot",	Slot);
		dicSendData.Add("b_max",	IsMax);

		m_SendData = FXJson.Write(dicSendData);
    }
    
    public override bool Receive()
    {
        if (false == base.Receive())
			return false;

		Singleton<MyAccount>.Instance.SetGold(GetLongData("i_Gold"));
		// The slot that gets updated is the one named in the reply's i_Slot, not the Slot property
		// that was sent.
		int slot					= GetIntData("i_Slot");
		float probility				= GetFloatData("f_ComboProbability");
		int Price					= GetIntData("i_SlotUpgradePrice");

		Singleton<MyAccount>.Instance.SetPvpComboSlotInfo((GameDefine.e_ComboBoxSlotType)slot, probility, Price);

		if(UI.Pvp)
		{
			UI.Pvp.UpdateCurrentCharSlotInfo(slot);
			UI.Pvp.InitUpgradeGold(Singleton<SceneLoadingManager>.Instance.CurrentSceneType);

			//	슬롯 강화가 일어났을때 0번이 이벤트가 발생하면 슬롯 강화 버튼에서 위치를 바꿔준다.
			if(slot == 0)
				UI.Pvp.SetSearchButton();
		}
		return true;
    }
}
