using UnityEngine;

/// <summary>
/// Tip line on the battle HUD: shows one of the game tips from the string table, picked at random
/// each time the battle UI is set up.
/// </summary>
public class Game_Tip : MonoBehaviour
{
	UILabel m_Label;

	void Awake()
	{
		m_Label = Helper.GetFindChildComponent<UILabel>(transform, "Label");
	}

	public void SetInfo()
	{
		if(m_Label == null)
			m_Label = Helper.GetFindChildComponent<UILabel>(transform, "Label");

		// Tips are the string table entries Game_Tip0, Game_Tip1, ... up to the first missing one.
		int Count = 0;
		while(string.IsNullOrEmpty(Singleton<TableManager>.Instance.GetStringInfo(Helper.GetAppendString("Game_Tip{0}", Count))) == false)
			++Count;

		if(Count == 0)
		{
			m_Label.text = string.Empty;
			return;
		}

		m_Label.text = Helper.GetUIString(Helper.GetAppendString("Game_Tip{0}", Random.Range(0, Count)));
	}
}
