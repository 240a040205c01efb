/// <summary>
/// Rate and upgrade price of one combo box slot. The rate is a percentage and stops at 90, the
/// top rate a slot upgrade can reach.
/// </summary>
public class ComboSlotInfo
{
	const float		MAX_RATE	= 90.0f;

	public float	UseRate		{ get; private set; }
	public int		UpgradeGold	{ get; private set; }

	public bool		IsMaxRate	{ get { return UseRate >= MAX_RATE; } }

	public void SetUseRate(float Rate)
	{
		UseRate = Rate;
	}

	public void SetUpgradeGold(int Gold)
	{
		UpgradeGold = Gold;
	}
}
