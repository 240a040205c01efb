/*
 * Shows the account nickname and current PvP league tier on a small panel, and opens the ranking
 * view when the rank button is clicked.
 */
using UnityEngine;

public class Panel_AccoutInfo : MonoBehaviour
{
    Transform thisTrnasform;
    UIButton m_buttonRank;
    UILabel m_labelRank;
    UILabel m_labelNickName;

    void Awake()
    {
        thisTrnasform = transform;
        m_buttonRank = Helper.GetFindChildComponent<UIButton>(thisTrnasform, "Button_Rank");
        m_labelNickName = Helper.GetFindChildComponent<UILabel>(thisTrnasform, "Label_NickName");
        m_labelRank = Helper.GetFindChildComponent<UILabel>(thisTrnasform, "Label_RankName");
    }

    public void SetInfo()
    {
        // The nickname is prefixed with an NGUI color code, so it renders in that color.
        m_labelNickName.text = Helper.GetAppendString("[00B0EA]{0}", Singleton<MyAccount>.Instance.Nickname);
        DBDefine.PvpTierInfo Info = Singleton<TableManager>.Instance.GetPvpTierInfo(Singleton<MyPvpInfo>.Instance.ProgressLeague);

        // When the league has no tier entry, the rank icon and rank name keep their previous
        // values.
        if (null != Info)
        {
            m_buttonRank.normalSprite = Info.strIconName;
            m_labelRank.text = Helper.GetUIString(Info.strStringIndex);
        }
    }

    public void OnClick_Rank()
    {
        Singleton<SoundManager>.Instance.UIClickSound(); 
        
        // When connected, the rank view is requested from the server in rank mode; offline, the
        // local PvP rank popup opens.
        if(NetworkManager.IsConnectServer)
        {
            Singleton<NetworkManager>.Instance.Send_PvpOpen( (int)ObjectDefine.e_EnterPvp.Rank );
        }
        else
        {
            UI.BattlePopup.SetActivePvpRank();
        }
    }

}
