/// <summary>
/// Hero a shop item is for (Shopinfo.i_UseType; 0 is every hero): 1 Lexi, 2 Sherin.
/// </summary>
public enum eUseHeroType
{
	POWERSEEKER = 1,
	ICEMAGE = 2,
}
