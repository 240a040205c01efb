/*
 * Shows a modal message box with a title, a message, and either a single OK button or an OK/Cancel
 * pair. A caller first calls SetInfo, which opens the box and picks the layout. Only then should
 * it call AddOnClickEvent and SetButtonLabel, since both act on whichever layout is active at the
 * time. Close hides the box and runs a still-pending Cancel callback. OnClickClose hides it and
 * restores the default button labels.
 */
using System.Collections.Generic;

using UnityEngine;

public class Panel_CommonBox : MonoBehaviour
{
    Transform thisTransform;
    GameObject thisGameObject;

    UILabel m_labelTitle;
    UILabel m_labelMsg;
    GameObject m_OneButton;
    GameObject m_TwoButton;

    UIButton m_buttonOneOk;
    UIButton m_buttonTwoOk;
    UIButton m_buttonTwoCancel;

    UILabel m_labelOneOk;
    UILabel m_labelTwoOk;
    UILabel m_labelTwoCancel;

    /// <summary>
    /// Button index for AddOnClickEvent; Left is the OK button, index 0.
    /// </summary>
    public enum ButtonName
    {
        Left = 0,
    }

    /// <summary>
    /// The callbacks last registered, kept so RemoveClickEvent and Close can find them in the
    /// button lists.
    /// </summary>
    EventDelegate OkEventDelegate;
    EventDelegate CancelEventDelegate;
    
    void Awake()
    {
        thisTransform = transform;
        thisGameObject = gameObject;

        m_labelTitle = Helper.GetFindChildComponent<UILabel>(thisTransform, "Label_Title");
        m_labelMsg = Helper.GetFindChildComponent<UILabel>(thisTransform, "Label_Msg");

        m_OneButton = Helper.FindChild(thisTransform, "One").gameObject;
        m_buttonOneOk = Helper.GetFindChildComponent<UIButton>(m_OneButton.transform, "BtnOK");
        m_labelOneOk = Helper.GetFindChildComponent<UILabel>(m_buttonOneOk.transform, "Label");

        m_TwoButton = Helper.FindChild(thisTransform, "Two").gameObject;
        m_buttonTwoOk = Helper.GetFindChildComponent<UIButton>(m_TwoButton.transform, "BtnOK");
        m_labelTwoOk = Helper.GetFindChildComponent<UILabel>(m_buttonTwoOk.transform, "Label");
        m_buttonTwoCancel = Helper.GetFindChildComponent<UIButton>(m_TwoButton.transform, "BtnCancel");
        m_labelTwoCancel = Helper.GetFindChildComponent<UILabel>(m_buttonTwoCancel.transform, "Label");
    
        m_labelOneOk.text = Helper.GetUIString("Button_Ok");
        m_labelTwoOk.text = Helper.GetUIString("Button_Ok");
        m_labelTwoCancel.text = Helper.GetUIString("Button_Cancel");

        // Starts hidden until SetInfo opens it.
        thisGameObject.SetActive(false);
    }

    public bool IsShow()
    {
        return thisGameObject.activeSelf;
    }

    public void SetInfo(string Title, string Msg, bool IsOne = true)
    {
        if (thisGameObject == null)
            return;

        thisGameObject.SetActive(true);

        // Runs before the layout switch below, so it clears callbacks from the buttons of the
        // previous layout.
        RemoveClickEvent();

        m_labelTitle.text = Title;
        m_labelMsg.text = Msg;

        m_OneButton.SetActive(IsOne);
        m_TwoButton.SetActive(!IsOne);
    }

    /// <summary>
    /// Index 0 binds the OK button of the active layout, and 1 binds Cancel, which exists only in
    /// the two-button layout. Other indexes are ignored. The true argument makes NGUI drop the
    /// delegate after its first run.
    /// </summary>
    public void AddOnClickEvent(int idxBtn, EventDelegate.Callback Callback)
    {
        if (m_TwoButton.activeSelf)
        {
            if (idxBtn == 0)
            {
                OkEventDelegate = new EventDelegate(Callback);
                EventDelegate.Add(m_buttonTwoOk.onClick, OkEventDelegate, true);
            }
            else if (idxBtn == 1)
            {
                CancelEventDelegate = new EventDelegate(Callback);
                EventDelegate.Add(m_buttonTwoCancel.onClick, CancelEventDelegate, true);
            }
        }
        else
        {
            if (idxBtn == 0)
            {
                OkEventDelegate = new EventDelegate(Callback);
                EventDelegate.Add(m_buttonOneOk.onClick, OkEventDelegate, true);
            }
        }
    }

    public void RemoveClickEvent()
    {
        if (m_TwoButton.activeSelf)
        {
            EventDelegate.Remove(m_buttonTwoOk.onClick, OkEventDelegate);
            EventDelegate.Remove(m_buttonTwoCancel.onClick, CancelEventDelegate);
        }
        else
        {
            EventDelegate.Remove(m_buttonOneOk.onClick, OkEventDelegate);
        }
    }

    /// <summary>
    /// Overrides the labels on the active layout. OnClickClose puts the defaults back.
    /// </summary>
    public void SetButtonLabel(string strOk, string strCancel="")
    {
        if (m_TwoButton.activeSelf)
        {
            m_labelTwoOk.text = strOk;
            m_labelTwoCancel.text = strCancel;
        }
        else
        {
            m_labelOneOk.text = strOk;
        }
    }

    public void OnClickClose()
    {
        m_labelOneOk.text = Helper.GetUIString("Button_Ok");
        m_labelTwoOk.text = Helper.GetUIString("Button_Ok");
        m_labelTwoCancel.text = Helper.GetUIString("Button_Cancel");
        
        thisGameObject.SetActive(false);
    }

    /// <summary>
    /// In the two-button layout, a Cancel callback that has not yet fired is removed and run, so
    /// closing acts like pressing Cancel. A one-button box closes without running its OK callback.
    /// </summary>
    public void Close()
    {
        if (m_TwoButton.activeSelf)
        {
            if (CancelEventDelegate != null && m_buttonTwoCancel.onClick.Contains(CancelEventDelegate))
            {
                EventDelegate.Remove(m_buttonTwoCancel.onClick, CancelEventDelegate);
                CancelEventDelegate.Execute();
            }
            CancelEventDelegate = null;
        }

        OnClickClose();
    }
}
