/*
 * Daily reward prompt. Awake sets its localized title and text. Tapping the image plays the click
 * sound, asks the server for the daily reward and hides the panel.
 */
using UnityEngine;

public class Panel_DailyReward : MonoBehaviour
{
    Transform thisTransform;

    void Awake()
    {
        thisTransform = transform;

        UILabel Title = Helper.GetFindChildComponent<UILabel>(thisTransform, "Label_Title");
        Title.text = Helper.GetUIString("DailyReward_Title");
        Title = Helper.GetFindChildComponent<UILabel>(thisTransform, "Label_Msg");
        Title.text = Helper.GetUIString("DailyReward_Explain");
    }

    /* delegate 함수 */
    public void OnClick_Image()
    {
        Singleton<SoundManager>.Instance.UIClickSound();

        Singleton<NetworkManager>.Instance.Send_GetDailyReward();

        thisTransform.gameObject.SetActive(false);
    }
}
