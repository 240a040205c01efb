/*
 * Shows one combat action caption at a time. Awake binds seven text effects to array slots 0–6 and
 * sets their localized text. SetActiveFx plays the requested effect from its start and resets all
 * the others.
 */
using UnityEngine;

public class Panel_PlayerAttackInfo : MonoBehaviour 
{
    Transform thisTransform = null;

    #region Interface

    /// <summary>
    /// The array is sized by NumTextDefine, but Awake fills only indexes 0 to 6. Every slot is
    /// bound only if exactly seven enum entries come before NumTextDefine.
    /// </summary>
    TextFx.TextFxNative[] m_TextFx = new TextFx.TextFxNative[(int)GameDefine.e_ActionTextDefine.NumTextDefine];

    #endregion

    private void Awake()
    {
        thisTransform = transform;

        m_TextFx[0] = Helper.GetFindChildComponent<TextFx.TextFxNative>(thisTransform, "ComboMiss");
        m_TextFx[1] = Helper.GetFindChildComponent<TextFx.TextFxNative>(thisTransform, "CrushCounter");
        m_TextFx[2] = Helper.GetFindChildComponent<TextFx.TextFxNative>(thisTransform, "ComboEnd");
        m_TextFx[3] = Helper.GetFindChildComponent<TextFx.TextFxNative>(thisTransform, "AirialCombo");
        m_TextFx[4] = Helper.GetFindChildComponent<TextFx.TextFxNative>(thisTransform, "ChaseCombo");
        m_TextFx[5] = Helper.GetFindChildComponent<TextFx.TextFxNative>(thisTransform, "GroundCombo");
        m_TextFx[6] = Helper.GetFindChildComponent<TextFx.TextFxNative>(thisTransform, "ComboBreak");

        m_TextFx[0].Text = Helper.GetUIString("Action_Basic");
        m_TextFx[1].Text = Helper.GetUIString("Action_Counter");
        m_TextFx[2].Text = Helper.GetUIString("Action_Finish");
        m_TextFx[3].Text = Helper.GetUIString("Action_Air");
        m_TextFx[4].Text = Helper.GetUIString("Action_KnockBack");
        m_TextFx[5].Text = Helper.GetUIString("Action_KnockDown");
        m_TextFx[6].Text = Helper.GetUIString("Action_ComboBreak");
    }

    public void SetActiveFx(GameDefine.e_ActionTextDefine Type)
    {
        // Loops from Basic up to NumTextDefine and casts each value to an index, so Basic has to
        // be 0 for the indexes to match Awake. For example, a Type with value 3 plays slot 3 and
        // resets the other six.
        for (GameDefine.e_ActionTextDefine i = GameDefine.e_ActionTextDefine.Basic; i < GameDefine.e_ActionTextDefine.NumTextDefine; ++i)
        {
            if (i == Type)
                m_TextFx[(int)i].AnimationManager.PlayAnimation(0f, 0);
            else
                m_TextFx[(int)i].AnimationManager.ResetAnimation();
        }
    }
}
