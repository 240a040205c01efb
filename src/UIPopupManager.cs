using UnityEngine;
using System;
using System.Collections.Generic;


/// <summary>
/// Keeps the open pop-ups as a stack, with the newest at the end. The back key and the close calls
/// run each pop-up's Execute and take it off the list.
/// </summary>
public class UIPopupManager : Singleton<UIPopupManager> 
{
    //-----------------------------
    // 클래스 
    //-----------------------------
    List<IEscProcessor> m_PopupList = new List<IEscProcessor>();

    //-----------------------------
    // 관리 함수 
    //-----------------------------
    public override void Release()
    {
        base.Release();

        m_PopupList.Clear();
    }
    void Awake()
    {
        base.Init();

        this.thisGameObject.name = "UIPopupManager";

        // 씬이 바뀌어도 유지 
        GameObject.DontDestroyOnLoad(this.thisGameObject);
    }
    
    public bool IsEmpty()
    {
        return m_PopupList.Count == 0;
    }
    // 팝업만 브라우저 처럼 사용될 수 있도록 리스트 관리 
    public void PushPopupUI(IEscProcessor Window) 
    {
        // 이미 있는 경우는 예외 처리 
        if( m_PopupList.Contains( Window ) )
            return;

        m_PopupList.Add(Window);
    }

    // 팝업 종료 
    public void Close(IEscProcessor PopupUI)
    {
        // Remove comes before Execute, so the list is already updated if Execute closes or pushes
        // other pop-ups.
        m_PopupList.Remove(PopupUI);
        PopupUI.Execute();
    }
    public void CloseAll()
    {
        // 버튼은 리스트에서 삭제되기 때문에 역방향부터 종료 
        for (int i = m_PopupList.Count - 1; i >= 0; --i) 
        {
            // Runs from the newest to the oldest pop-up.
            m_PopupList[i].Execute();
        }

        m_PopupList.Clear();
    }
    
    /// <summary>
    /// 셀렉 안드로이드 에스크 키 입력 팝업창 닫기 
    /// </summary>
    /// <returns></returns>
    public bool OnEscProcess()
    {
        //-----------------------------
        // 현재 팝업 가장 위의 창 끄기 
        //-----------------------------
        if (m_PopupList.Count > 0)
        {
            IEscProcessor TopPopup = m_PopupList[m_PopupList.Count - 1];
            // Here Execute runs before Remove, which is the reverse of the order in Close.
            TopPopup.Execute();
            m_PopupList.Remove(TopPopup);

            // Returns true when a pop-up took the back key. Returns false when the stack is empty,
            // so the caller can handle the key itself.
            return true;
        }

        return false;
    }
}
