/*
 * Keeps the list of combo box indices the player owns, refusing duplicates, and survives scene
 * loads.
 */
using UnityEngine;
using System.Collections.Generic;

public class MyComboBox : Singleton<MyComboBox>
{
	// 캐릭터 소지정보 
    private List<int>                m_listHaveComboBox = new List<int>();

    public MyComboBox()
    { }

    public override void Release()
    {
        base.Release();

        m_listHaveComboBox.Clear();
    }

    public override void Init()
    {
        base.Init();

        thisGameObject.name = "MyComboBox";
        DontDestroyOnLoad(thisGameObject);
    }

    // 기본 정보======================================================================
    public bool FindInfo(int Index)
        { return m_listHaveComboBox.Contains(Index); }

    /// <summary>
    /// Returns false and adds nothing when the index is already owned; the Contains check is a
    /// linear scan of the list.
    /// </summary>
    public bool AddInfo(int ComboBoxIndex)
    {
        if (FindInfo(ComboBoxIndex) == true)
            { return false; }

        m_listHaveComboBox.Add(ComboBoxIndex);

        return true;
    }
}
