/// <summary>
/// Sends the account UUID in a buffclear request. When the server reports success, it removes every
/// active buff held in the MyBuffInfo singleton.
/// </summary>
public class Packet_ClearBuff : BasePacket
{
	public Packet_ClearBuff()
	{
		PacketName		= "buffclear";
		eProtocol		= NetworkDefine.e_ProtocolID.Buff_Clear;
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

		Singleton<MyBuffInfo>.Instance.AllActiveBuffClear();

		return true;
	}
}
