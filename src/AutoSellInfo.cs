/// <summary>
/// Auto-sell setting of the account. SelectedGrade is -1 while the feature is locked; bAutoSell
/// tells whether items of that grade are sold.
/// </summary>
public class AutoSellInfo
{
	public bool		bAutoSell		= false;
	public int		SelectedGrade	= -1;
}
