/// <summary>
/// Stat tab of the item info window, in the order of its tab buttons (OptionBtn, DetailBtn, SetOpBtn).
/// </summary>
public enum e_EquipInfoTabType
{
	Option = 0,
	Detail,
	SetOption,
}
