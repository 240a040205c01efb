/*
 * Shows the player's gold, powder and cash amounts on the battle panel and plays absorb effects
 * when money is gained. The labels are stored by money type, filled in Start, and refreshed by
 * UpdateMoney. AddMoneyEffect schedules that refresh one second after it starts its effect.
 * Clicking any amount opens the shop on its Money tab.
 */
using UnityEngine;

public class Money_UI : MonoBehaviour
{
    Transform thisTransform;
    /// <summary>
    /// Indexed by the money type cast to int, so each type used must be below 5; only the gold,
    /// powder and diamond slots are filled.
    /// </summary>
    UILabel[] m_labelBattle = new UILabel[5];

    void Awake()
    {
        thisTransform = transform;

		UIPanel battlePanel = Helper.GetFindChildComponent<UIPanel>(thisTransform, "Panel_BattleMoney");
		m_labelBattle[(int)ItemDefine.e_MoneyType.Gold] = Helper.GetFindChildrenComponent<UILabel>(battlePanel.transform, "Label_Gold");
		m_labelBattle[(int)ItemDefine.e_MoneyType.PsyPowder] = Helper.GetFindChildrenComponent<UILabel>(battlePanel.transform, "Label_Powder");
		m_labelBattle[(int)ItemDefine.e_MoneyType.Diamond] = Helper.GetFindChildrenComponent<UILabel>(battlePanel.transform, "Label_Cash");
    }

    public void Start()
    {
        UpdateMoney();
    }

    public string GetMoneyString(long Money)
    {
        // Uses thousands separators, for example 1500000 becomes "1,500,000" and 0 becomes "0".
        return Money.ToString("#,##0");
    }


    public void UpdateMoney()
    {
        m_labelBattle[(int)ItemDefine.e_MoneyType.Gold].text = GetMoneyString(Singleton<MyAccount>.Instance.Money_Gold);
        m_labelBattle[(int)ItemDefine.e_MoneyType.PsyPowder].text = GetMoneyString(Singleton<MyAccount>.Instance.Money_Powder);
        m_labelBattle[(int)ItemDefine.e_MoneyType.Diamond].text = GetMoneyString(Singleton<MyAccount>.Instance.Cash);
    }

    public void AddMoneyEffect(ItemDefine.e_MoneyType Type, int EffectIndex)
    {
        string strEffect = string.Empty;

        // EffectIndex 0 selects the 1L variant, 1 selects the 2L variant, and any other value,
        // negatives included, selects the 3L variant. Money types other than these three leave the
        // effect name empty.
        switch (Type)
        {
            case ItemDefine.e_MoneyType.Gold:
                if (EffectIndex == 0)
                    strEffect = "UiFx_Absorb_G_1L";
                else if (EffectIndex == 1)
                    strEffect = "UiFx_Absorb_G_2L";
                else
                    strEffect = "UiFx_Absorb_G_3L";
                break;

            case ItemDefine.e_MoneyType.PsyPowder:
                if (EffectIndex == 0)
                    strEffect = "UiFx_Absorb_P_1L";
                else if (EffectIndex == 1)
                    strEffect = "UiFx_Absorb_P_2L";
                else
                    strEffect = "UiFx_Absorb_P_3L";
                break;

            case ItemDefine.e_MoneyType.Diamond:
                if (EffectIndex == 0)
                    strEffect = "UiFx_Absorb_D_1L";
                else if (EffectIndex == 1)
                    strEffect = "UiFx_Absorb_D_2L";
                else
                    strEffect = "UiFx_Absorb_D_3L";
                break;
        }

        Singleton<EffectManager>.Instance.PlayUIEffect(strEffect, thisTransform);
        // Invoke resolves UpdateMoney by name, so the labels change one second after the effect
        // starts, and renaming that method breaks the refresh.
        Invoke("UpdateMoney", 1.0f);
    }

    public void OnClick_Gold()
    {
        Singleton<SoundManager>.Instance.UIClickSound();

        MoveToMoneyShop(1);
    }

    public void OnClick_Powder()
    {
        Singleton<SoundManager>.Instance.UIClickSound();

        MoveToMoneyShop(2);
    }

    public void OnClick_Cash()
    {
        Singleton<SoundManager>.Instance.UIClickSound();

        MoveToMoneyShop(3);
    }

    void MoveToMoneyShop(int MoneyType)
    {
        UI.ShopUI.Popup(ShopDefine.e_ShopMenuType.Money);
    }
}
