/// <summary>
/// Request the equipment window is waiting for: a reinforce or an upgrade reply.
/// </summary>
public enum e_ItemInfoState
{
	None = 0,
	ReqReinforce,
	ReqUpgrade,
}
