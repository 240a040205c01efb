namespace TableDefine
{
	/// <summary>
	/// One entry of TableManager.dicLobyList: a player type and how many costume sets it has.
	/// </summary>
	public class CharacterSetTable
	{
		public int							Index;
		public int							Count;
		public ObjectDefine.e_PlayerType	PlayerType;
	}
}
