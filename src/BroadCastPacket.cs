/// <summary>
/// Sends the noticebroadcasting request with an empty JSON object. On success, it asks GameManager
/// to check the daily reward once a current character is loaded.
/// </summary>
public class BroadCastPacket : BasePacket
{
	public BroadCastPacket()
	{
		PacketName		= "noticebroadcasting";
		IsDelayPacket	= false;
	}

	protected override void GetSendData()
	{
		base.GetSendData();

		m_SendData = FXJson.Write(dicSendData);
	}

	public override bool Receive()
	{
		if(base.Receive() == false)
			return false;

		if(Singleton<MyCharacter>.Instance.CurrentCharInfo != null)
			Singleton<GameManager>.Instance.GetIsDailyReward();

		return true;
	}
}
