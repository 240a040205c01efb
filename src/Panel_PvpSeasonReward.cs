/*
 * Shows the league tier reached in a season and up to two reward amounts with icons. Awake caches
 * the rank sprite and two money sprite and label pairs. SetInfo writes into them using the tier
 * record for the given rank and the reward dictionary.
 */
using UnityEngine;
using System.Collections.Generic;

public class Panel_PvpSeasonReward : MonoBehaviour {

	Transform thisTransform = null;
	
	UISprite m_spriteRank;
	UILabel m_labelRank;

	UISprite[] m_spriteMoney = new UISprite[2];
	UILabel[] m_labelMoney = new UILabel[2];

	void Awake()
	{
		InitLanguage();
	}
	
	void InitLanguage()
	{
		thisTransform = transform;

		UILabel labelTitle = Helper.GetFindChildComponent<UILabel>(thisTransform, "Label_Title");
		labelTitle.text = Helper.GetUIString("PvpSeasonReward_Title");

		UIButton btnOK = Helper.GetFindChildComponent<UIButton>(thisTransform, "BtnOK");
		labelTitle = Helper.GetFindChildComponent<UILabel>(btnOK.transform, "Label");
		labelTitle.text = Helper.GetUIString("PvpSeasonReward_ButtonOk");

		m_spriteRank = Helper.GetFindChildComponent<UISprite>(thisTransform, "Sprite_Rank");
		m_labelRank = Helper.GetFindChildComponent<UILabel>(m_spriteRank.transform, "Label");

		m_spriteMoney[0] = Helper.GetFindChildComponent<UISprite>(thisTransform, "Sprite_Money0");
		m_labelMoney[0] = Helper.GetFindChildComponent<UILabel>(m_spriteMoney[0].transform, "Label");
		
		m_spriteMoney[1] = Helper.GetFindChildComponent<UISprite>(thisTransform, "Sprite_Money1");
		m_labelMoney[1] = Helper.GetFindChildComponent<UILabel>(m_spriteMoney[1].transform, "Label");
	}

	public void OnClick_Ok()
	{
		Singleton<SoundManager>.Instance.UIClickSound();
		thisTransform.gameObject.SetActive(false);
	}

	public void SetInfo(int Rank, Dictionary<int, int> dicReward)
	{
		DBDefine.PvpTierInfo tTierInfo = Singleton<TableManager>.Instance.GetPvpTierInfo((PvpDefine.e_LeagueType)Rank);

		// Without a tier record, the rank icon and text keep their previous values.
		if(tTierInfo != null)
		{
			m_spriteRank.spriteName = tTierInfo.strIconName;
			m_labelRank.text = Helper.GetUIString(tTierInfo.strStringIndex);
		}

		int idx = 0;
		// Entries are taken in the dictionary's enumeration order, and only the first two are
		// shown. With fewer than two entries, the unused pair keeps its earlier content.
		foreach(KeyValuePair<int, int> pair in dicReward)
		{
			if(idx >= 2)
			{
				break;
			}
			
			string strSpriteName = string.Empty;
			// The key picks the icon. Key 2 and any key outside 0 to 4 leave the sprite name
			// empty.
			switch(pair.Key)
			{
			case 0: strSpriteName = "Iocn_gold_normal"; break;
			case 1: strSpriteName = "Iocn_powder_normal"; break;
			case 2: strSpriteName = string.Empty; break;
			case 3: strSpriteName = "Iocn_cristal_normal"; break;
			case 4: strSpriteName = "Item_Hardcore_pass"; break;
			}
			
			m_spriteMoney[idx].spriteName = strSpriteName;
			// Amounts use thousands separators, so 12345 shows as "12,345".
			m_labelMoney[idx].text = pair.Value.ToString("#,##0");
			++idx;
		}
	}
}
