/// <summary>
/// Cheat requests that ask the server to add gold, hard core tickets, a character level or a daily
/// bonus. Each one applies the server's reply to local state: full gold, powder and cash balances,
/// the ticket count, the current character level, or added cash.
/// </summary>
public class Packet_Cheat_AddGold : BasePacket
{
	public Packet_Cheat_AddGold()
	{
		PacketName		= "cheataddgold";
		eProtocol		= NetworkDefine.e_ProtocolID.Cheat_Gold;
		IsDelayPacket	= false;
	}

	/// <summary>
	/// A write-only input, set before Send and sent as i_gold.
	/// </summary>
	public int AddGold	{ private get; set; }

	protected override void GetSendData()
	{
		base.GetSendData();
		
		dicSendData.Add("s_UUID", Singleton<MyAccount>.Instance.UserUID);
		dicSendData.Add("i_gold", AddGold);
		
		m_SendData = FXJson.Write(dicSendData);		
	}
	
	public override bool Receive()
	{
		if(base.Receive() == false)
			return false;

		// The balances are replaced with server totals rather than incremented.
		Singleton<MyAccount>.Instance.SetGold(GetLongData("i_gold"), 2);
		Singleton<MyAccount>.Instance.SetMoneyPowder(GetLongData("i_powder"), 2);
		Singleton<MyAccount>.Instance.SetCash(GetLongData("i_cash"), 2);

		return true;
	}
}




public class Packet_Cheat_AddHardCoreTicket : BasePacket
{
	public Packet_Cheat_AddHardCoreTicket()
	{
		PacketName		= "cheataddticket";
		eProtocol		= NetworkDefine.e_ProtocolID.Cheat_HardCoreTicket;
		IsDelayPacket	= false;
	}

	public int AddTicket	{ private get; set; }

	protected override void GetSendData()
	{
		base.GetSendData();
		
		dicSendData.Add("s_UUID", Singleton<MyAccount>.Instance.UserUID);
		dicSendData.Add("i_ticket", AddTicket);
		
		m_SendData = FXJson.Write(dicSendData);		
	}
	
	public override bool Receive()
	{
		if(base.Receive() == false)
			return false;

		// The ticket count is replaced with the server's value from the reply key i_Ticket.
		Singleton<MyAccount>.Instance.SetHardCoreTicket(GetIntData("i_Ticket"), false);

		return true;
	}
}



public class Packet_Cheat_AddLevel : BasePacket
{
	public Packet_Cheat_AddLevel()
	{
		PacketName		= "cheataddlevel";
		eProtocol		= NetworkDefine.e_ProtocolID.Cheat_Level;
		IsDelayPacket	= false;
	}
	
	protected override void GetSendData()
	{
		base.GetSendData();
		
		// Sends only the character index, under s_charIndx, with no account UUID.
		dicSendData.Add("s_charIndx", Singleton<MyCharacter>.Instance.GetCurrentCharIndex());		
		
		m_SendData = FXJson.Write(dicSendData);		
	}
	
	public override bool Receive()
	{
		if(base.Receive() == false)
			return false;
		
		// Requires a current character, whose level becomes the server's i_Level.
		Singleton<MyCharacter>.Instance.CurrentCharInfo.Level = GetIntData("i_Level");
		
		return true;
	}
}




public class Packet_Cheat_BasicDaily : BasePacket
{
	public Packet_Cheat_BasicDaily(int i)
	{
		PacketName		= "cheatdaily";
		eProtocol		= NetworkDefine.e_ProtocolID.Cheat_Daily;
		IsDelayPacket	= false;
		// The constructor argument is stored here and sent later as i_Option.
		option			= i;
	}
	
	protected override void GetSendData()
	{
		base.GetSendData();
		
		dicSendData.Add("s_UUID", Singleton<MyAccount>.Instance.UserUID);		
		dicSendData.Add("i_Option", option);		
		
		m_SendData = FXJson.Write(dicSendData);		
	}
	
	public override bool Receive()
	{
		if(base.Receive() == false)
			return false;
		
		
		Singleton<MyAccount>.Instance.AddCash(GetIntData("i_AddCash"),2);
		

		return true;
	}
	
	private int option;
}
