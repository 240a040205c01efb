/*
 * Fills the character info tab: two Character_Info_UI panels, one per player slot from
 * MyCharacter, plus one Character_Info_Stat account panel. Awake finds them under the
 * CharScrollView and StatScrollView children, and Start does the first full refresh.
 */
using UnityEngine;

public class Character_InfoTab : MonoBehaviour
{
    private Character_Info_Stat        m_Stats;
    private Character_Info_UI[]        m_Info = new Character_Info_UI[ 2 ];

    void Awake()
    {
        Transform charObj = transform.FindChild("CharScrollView");
        Transform gridObj = charObj.FindChild("Grid");
        for( int i = 0; i < 2; ++i )
        {
            string itemName = Helper.GetAppendString( "InfoItem{0}", i );
            m_Info[ i ] = Helper.GetFindChildComponent<Character_Info_UI>( gridObj, itemName );
        }        

        Transform statObj = transform.FindChild("StatScrollView");
        m_Stats = Helper.GetFindChildComponent<Character_Info_Stat>(statObj, "InfoItem");
    }

	void Start()
    {
        UpdateCharacterInfo();
        
	}

    public void UpdateCharacterInfo()
    {
        for( int i = 0; i < 2; ++i )
        {
            m_Info[ i ].UpdateCharacterInfo(Singleton<MyCharacter>.Instance.GetPlayer( i ));
        }

        m_Stats.RefreshInfo();
    }

    /// <summary>
    /// Refreshes only one player panel and leaves the stat panel alone; iPlayerSlot must be 0 or 1.
    /// </summary>
    public void UpdateCharacterInfo( int iPlayerSlot )
    {
        m_Info[iPlayerSlot].UpdateCharacterInfo(Singleton<MyCharacter>.Instance.GetPlayer(iPlayerSlot));
    }
}
