/*
 * Shows coupon rewards as a column of icon-and-amount entries cloned from a hidden template
 * sprite. SetInfo clears earlier clones and adds one per dictionary entry; OK clears them and
 * hides the panel.
 */
using System.Collections.Generic;

using UnityEngine;

public class Panel_CouponReward : MonoBehaviour
{
    Transform thisTransform;

    UISprite m_spriteRewardMoney;

    /// <summary>
    /// Position of the first entry; each later entry is m_fGap higher.
    /// </summary>
    Vector2 m_StandPos = new Vector2(-120.0f, 130.0f);
    float m_fGap = 80.0f;

    void Awake()
    {
        thisTransform = transform;

        UILabel Title = Helper.GetFindChildComponent<UILabel>(thisTransform, "Label_Title");
        Title.text = Helper.GetUIString("CouponReward_Title");

        UIButton btn = Helper.GetFindChildComponent<UIButton>(thisTransform, "BtnOK");
        Title = Helper.GetFindChildComponent<UILabel>(btn.transform, "Label");
        Title.text = Helper.GetUIString("CouponReward_ButtonOk");

        m_spriteRewardMoney = Helper.GetFindChildComponent<UISprite>(thisTransform, "Sprite_Money");
        m_spriteRewardMoney.gameObject.SetActive(false);
    }

    private void ClearInfo()
    {
        // Children from index 5 on are treated as clones and destroyed. The first five are kept,
        // so the panel's fixed children must come first.
        for (int i = 5; i < transform.childCount; i++)
        {
            Destroy(transform.GetChild(i).gameObject);
        }
    }

    /* delegate 함수 */
    public void OnClick_Ok()
    {
        ClearInfo();

        Singleton<SoundManager>.Instance.UIClickSound();

        thisTransform.gameObject.SetActive(false);
    }

    /* public 함수 */
    public void SetInfo(Dictionary<int, int> dicReward)
    {
        ClearInfo();

        int Gap = 0;
        foreach (KeyValuePair<int, int> pairData in dicReward)
        {
            // Entry n is placed at y = 130 + 80 * n, so the third entry sits at 290. Entries
            // follow dictionary enumeration order.
            GameObject obj = UnityEngine.GameObject.Instantiate(m_spriteRewardMoney.gameObject) as GameObject;
            obj.transform.parent = thisTransform;
            obj.transform.localPosition = new Vector3(m_StandPos.x, m_StandPos.y + (m_fGap * Gap), 0.0f);
            obj.transform.localScale = Vector3.one;
            obj.name = "lexi";

            UISprite sprite = obj.GetComponent<UISprite>();
            sprite.gameObject.SetActive(true);

            UILabel label = Helper.GetFindChildComponent<UILabel>(sprite.transform, "Label");

            // The key picks the icon. Key 2 clears the sprite name, and any key outside 0 to 4
            // keeps the template's sprite.
            switch (pairData.Key)
            {
                case 0 : sprite.spriteName = "Iocn_gold_normal"; break;
                case 1 : sprite.spriteName = "Iocn_powder_normal"; break;
                case 2 : sprite.spriteName = string.Empty; break; // 부품
                case 3 : sprite.spriteName = "Iocn_cristal_normal"; break;
                case 4 : sprite.spriteName = "Item_Hardcore_pass"; break; // 하드모드
            }

            // Amount with thousands separators, e.g. 12345 becomes 12,345.
            label.text = pairData.Value.ToString("#,##0");

            Gap++;
        }
    }
}
