using System.Collections.Generic;

/// <summary>
/// Looks rows of the loaded character table up by the value of one of their columns.
/// </summary>
public class DBManager : Singleton<DBManager>
{
	/// <summary>
	/// Every player character whose column (a CharacterInfo property named ColumnName, such as
	/// "CharCodename") equals Value; an empty list when none does or the column is unknown.
	/// </summary>
	public void FindCharacterList(string Value, string ColumnName, out List<DBDefine.CharacterInfo> ResultList)
	{
		ResultList = new List<DBDefine.CharacterInfo>();

		System.Reflection.PropertyInfo Column = typeof(DBDefine.CharacterInfo).GetProperty(ColumnName);
		List<DBDefine.CharacterInfo> listPlayer = Singleton<TableManager>.Instance.GetPlayerList();
		if (Column == null || listPlayer == null)
			return;

		foreach (DBDefine.CharacterInfo Info in listPlayer)
		{
			if (Value == Column.GetValue(Info, null) as string)
				ResultList.Add(Info);
		}
	}
}
