/*
 * Draws a combo tree as a grid of 35 slots, 5 per row over 7 rows, joined by connector sprites.
 * Awake looks up every line sprite and every slot by numbered child name, and gives each slot the
 * indexes of the lines it owns. LinkUpperSlot later reads those indexes to light the path from a
 * slot up to each of its parent slots. UpdateSlotsInfo reloads slot data for a concept from the
 * current character, then links, sets the icon of and refreshes each slot that has data.
 * ClearLines hides every connector.
 */
using UnityEngine;

using ObjectDefine;

public class Panel_ComboTree : MonoBehaviour
{
    /// <summary>
    /// Slots per row. Slot i sits at column i % 5 and row i / 5, which LinkUpperSlot relies on.
    /// </summary>
    public static int MaxComboSlotRow = 5;
    public static int MaxComboSlot = MaxComboSlotRow * 7;
    /// <summary>
    /// One left, arrow, right and pass line for each slot in the six gaps between the 7 rows: 5 * 6
    /// = 30.
    /// </summary>
    public static int MaxLinkedLine = MaxComboSlotRow * 6;
    /// <summary>
    /// Cross lines join neighbouring columns: 4 per row for rows 0 to 5, which is 24. The formula 5
    /// * 4 + 4 gives the same 24.
    /// </summary>
    public static int MaxCrossLine = MaxComboSlotRow * 4 + MaxComboSlotRow - 1;

    UISprite[] m_LeftLines = new UISprite[MaxLinkedLine];                       // 0~ 4, 5~ 9, 10~14, 15~19, 20~24, 25~29
    UISprite[] m_LeftArrow = new UISprite[MaxLinkedLine];                       // 0~ 4, 5~ 9, 10~14, 15~19, 20~24, 25~29
    UISprite[] m_RightLines = new UISprite[MaxLinkedLine];
    UISprite[] m_PassLines = new UISprite[MaxLinkedLine];                       // 0~ 4, 5~ 9, 10~14, 15~19, 20~24, 25~29

    UISprite[] m_CrossLines = new UISprite[MaxCrossLine];

    ComboTree_ComboSlot[] m_ComboSlots = new ComboTree_ComboSlot[MaxComboSlot];

    void Awake()
    {
        InitLines();

        InitSlots();
    }

    void Start ()
    {

    }

    /// <summary>
    /// Fills the line arrays from children named with a two-digit suffix. For example, index 7
    /// looks for LeftLine07 under LeftLineGrid, so an array index equals the numeric suffix used in
    /// the scene.
    /// </summary>
    void InitLines()
    {
        Transform LeftLineGridTrans = transform.FindChild("LeftLineGrid");
        Transform LeftArrowGridTrans = transform.FindChild("LeftArrowGrid");
        Transform RightLineGridTrans = transform.FindChild("RightLineGrid");
        Transform PassLineGridTrans = transform.FindChild("PassLineGrid");
        Transform CrossLineGridTrans = transform.FindChild("CrossLineGrid");

        string objName;
        for (int i = 0; i < MaxLinkedLine; i++)
        {
            objName = Helper.GetAppendString("LeftLine{0}", i.ToString("00"));
            m_LeftLines[i] = Helper.GetFindChildComponent<UISprite>(LeftLineGridTrans, objName);

            objName = Helper.GetAppendString("LeftArrow{0}", i.ToString("00"));
            m_LeftArrow[i] = Helper.GetFindChildComponent<UISprite>(LeftArrowGridTrans, objName);

            objName = Helper.GetAppendString("RightLine{0}", i.ToString("00"));
            m_RightLines[i] = Helper.GetFindChildComponent<UISprite>(RightLineGridTrans, objName);

            objName = Helper.GetAppendString("PassLine{0}", i.ToString("00"));
            m_PassLines[i] = Helper.GetFindChildComponent<UISprite>(PassLineGridTrans, objName);
        }

        for (int i = 0; i < MaxCrossLine; i++)
        {
            objName = Helper.GetAppendString("CrossLine{0}", i.ToString("00"));
            m_CrossLines[i] = Helper.GetFindChildComponent<UISprite>(CrossLineGridTrans, objName);
        }
    }

    void InitSlots()
    {
        Transform GridTrans = transform.FindChild("ComboGrid");

        int LeftLineReferPos = Panel_ComboTree.MaxComboSlotRow - 1;
        int OpenComboSlotNum = 30;
        int CrossLineReferIndex = 0;
        int CrossLineCount = 0;

        // Slots start with the data of concept 1. UpdateSlotsInfo can reload them for another
        // concept.
        int ixConcept = 1;

        BaseCharacterInfo CharInfo = Singleton<MyCharacter>.Instance.CurrentCharInfo;

        string objName;
        for (int i = 0; i < Panel_ComboTree.MaxComboSlot; i++)
        {
            objName = Helper.GetAppendString("ComboSlot{0}", i.ToString("00"));
            m_ComboSlots[i] = Helper.GetFindChildComponent<ComboTree_ComboSlot>(GridTrans, objName);
            m_ComboSlots[i].Init();
            if (m_ComboSlots[i] == null) continue;

            m_ComboSlots[i].SlotIndex = i;

            m_ComboSlots[i].SlotInfo = CharInfo.CharComboTree.GetComboSlotInfo(ixConcept, i);

            if (i > LeftLineReferPos)
            {
                int objectIndex = i - Panel_ComboTree.MaxComboSlotRow;
                m_ComboSlots[i].ixLeftLine = objectIndex;
                m_ComboSlots[i].ixPassLine = objectIndex;
            }

            // Cross lines go to the first four columns of each row in turn, and the fifth column
            // resets the counter without taking one. So slots 0-3 get 0-3, slot 4 gets none, slots
            // 5-8 get 4-7, and so on up to slots 25-28 with 20-23. Cross line k therefore joins a
            // column to the one on its right. This only lines up because the reset happens every 5
            // slots starting at slot 0.
            if (i < OpenComboSlotNum)
            {
                m_ComboSlots[i].ixRightLine = i;
                if (CrossLineReferIndex < Panel_ComboTree.MaxComboSlotRow - 1)
                {
                    m_ComboSlots[i].ixCrossLine = CrossLineCount;
                    CrossLineCount++;
                    CrossLineReferIndex++;
                }
                else
                {
                    CrossLineReferIndex = 0;
                }
            }
        }
    }

    /// <summary>
    /// Hides every connector. The Active methods only switch lines on, so this is the only way old
    /// links are removed.
    /// </summary>
    public void ClearLines()
    {
        for (int i = 0; i < Panel_ComboTree.MaxLinkedLine; i++)
        {
            m_LeftLines[i].gameObject.SetActive(false);
            m_RightLines[i].gameObject.SetActive(false);
            m_PassLines[i].gameObject.SetActive(false);
            m_LeftArrow[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < Panel_ComboTree.MaxCrossLine; i++)
        {
            m_CrossLines[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// A negative index means the slot has no such line, and it is ignored. Every Active method
    /// follows the same rule.
    /// </summary>
    public void ActiveLeftLine(int ix)
    {
        if (ix > -1)
            m_LeftLines[ix].gameObject.SetActive(true);
    }

    public void ActiveLeftArrow(int ix)
    {
        if (ix > -1)
            m_LeftArrow[ix].gameObject.SetActive(true);
    }

    public void ActiveRightLine(int ix)
    {
        if (ix > -1)
            m_RightLines[ix].gameObject.SetActive(true);
    }

    public void ActivePassLine(int ix)
    {
        if (ix > -1)
            m_PassLines[ix].gameObject.SetActive(true);
    }

    public void ActiveCrossLine(int ix)
    {
        if (ix > -1)
            m_CrossLines[ix].gameObject.SetActive(true);
    }

    /// <summary>
    /// Reloads every slot for the given concept. For each slot with data it draws the links to its
    /// parents, sets its icon from the combo box table when an entry exists, and refreshes it.
    /// Lines already showing are not hidden here.
    /// </summary>
    public void UpdateSlotsInfo(int ixConcept)
    {
        BaseCharacterInfo CharInfo = Singleton<MyCharacter>.Instance.CurrentCharInfo;

        for (int i = 0; i < Panel_ComboTree.MaxComboSlot; i++)
        {
            m_ComboSlots[i].SlotInfo = CharInfo.CharComboTree.GetComboSlotInfo(ixConcept, i);

            if (m_ComboSlots[i].SlotInfo != null)
            {
                LinkUpperSlot(i);

                DBDefine.ComboBoxInfo info = Singleton<TableManager>.Instance.GetComboBoxInfo(m_ComboSlots[i].SlotInfo.DBInfo.iComboBoxIdx);
                if (info != null)
                {
                    m_ComboSlots[i].SetIcon(info.strIconFileName);
                }

                m_ComboSlots[i].UpdateComboTreeSlot();
            }
        }
    }

    /// <summary>
    /// Lights the connectors from a slot to up to three parent slots listed in its data. A zero
    /// entry ends the method, so later parents are not drawn. A parent that is not at least one row
    /// above also ends it.
    /// </summary>
    public void LinkUpperSlot(int ixSlot)
    {
        for (int upperIndex = 0; upperIndex < 3; upperIndex++)
        {
            int ixUpperComboSlot = m_ComboSlots[ixSlot].SlotInfo.DBInfo.iUpperCombotreeIndexes[upperIndex];
            if (ixUpperComboSlot == 0)
                return;

            // Column and row of the child slot.
            int lineX = ixSlot % Panel_ComboTree.MaxComboSlotRow;
            int lineY = ixSlot / Panel_ComboTree.MaxComboSlotRow;

            // left line
            ActiveLeftLine(m_ComboSlots[ixSlot].ixLeftLine);
            ActiveLeftArrow(m_ComboSlots[ixSlot].ixLeftLine);

            // Only the value modulo 100 is used as the parent's slot index.
            int ixUpperComboSlotRow = ixUpperComboSlot % 100;
            int upperX = ixUpperComboSlotRow % Panel_ComboTree.MaxComboSlotRow;
            int upperY = ixUpperComboSlotRow / Panel_ComboTree.MaxComboSlotRow;

            // Positive when the child is right of the parent, negative when it is to the left.
            int heightLineX = lineX - upperX;

            int heightLineY = lineY - upperY;
            if (heightLineY < 1)
                return;

            // right line
            ActiveRightLine(m_ComboSlots[ixUpperComboSlotRow].ixRightLine);

            // cross line
            int heightLineAmount = Mathf.Abs(heightLineX);
            int ixUpperCrossLine = m_ComboSlots[ixUpperComboSlotRow].ixCrossLine;
            if (ixUpperCrossLine >= 0)
            {
                if (heightLineX < 0)
                    ixUpperCrossLine--;
            }
            else
            {
                // A parent in the last column owns no cross line. The child is then to its left or
                // directly below, so the run starts at the line of the slot to its left, which
                // joins the last two columns.
                int ixModUpperComboSlot = ixUpperComboSlotRow - 1;
                if (ixModUpperComboSlot >= 0)
                {
                    ixUpperCrossLine = m_ComboSlots[ixModUpperComboSlot].ixCrossLine;
                }
            }

            // Draws one segment per column of horizontal distance, stepping along the parent's
            // row.
            for (int i = 0; i < heightLineAmount; i++)
            {
                ActiveCrossLine(ixUpperCrossLine);

                if (heightLineX > 0)
                    ixUpperCrossLine++;
                else
                    ixUpperCrossLine--;
            }

            // back-left line
            int ixBackComboSlot = ixUpperComboSlotRow + Panel_ComboTree.MaxComboSlotRow + heightLineX;
            if (heightLineY > 1)
            {
                int backLeftLineAmount = heightLineY - 1;
                for (int i = 0; i < backLeftLineAmount; i++)
                {
                    ActiveLeftLine(m_ComboSlots[ixBackComboSlot].ixLeftLine);
                    ActiveRightLine(m_ComboSlots[ixBackComboSlot].ixRightLine);
                    // pass line
                    ActivePassLine(ixBackComboSlot - Panel_ComboTree.MaxComboSlotRow);
                    ixBackComboSlot += Panel_ComboTree.MaxComboSlotRow;
                }
            }
        }
    }

    /// <summary>
    /// Refreshes slots from ixStart to the end, skipping any with no component or no data.
    /// </summary>
    public void UpdateCharacterComboTressSlots(int ixStart = 0)
    {
        for (int i = ixStart; i < Panel_ComboTree.MaxComboSlot; i++)
        {
            if (m_ComboSlots[i] != null && m_ComboSlots[i].SlotInfo != null)
                UpdateComboTreeSlot(i);
        }
    }

    /// <summary>
    /// This method and the two after it forward a single-slot refresh, opening or reset call to the
    /// slot at index i.
    /// </summary>
    public void UpdateComboTreeSlot(int i)
    {
        if (m_ComboSlots[i] != null && i < Panel_ComboTree.MaxComboSlot)
            m_ComboSlots[i].UpdateComboTreeSlot();
    }

    public void UpdateOpeningSlot(int i)
    {
        if (m_ComboSlots[i] != null && i < Panel_ComboTree.MaxComboSlot)
            m_ComboSlots[i].UpdateOpeningSlot();
    }

    public void ResetOpeningSlot(int i)
    {
        if (m_ComboSlots[i] != null && i < Panel_ComboTree.MaxComboSlot)
            m_ComboSlots[i].ResetOpeningSlot();
    }

    /// <summary>
    /// Simulates a click on slot 7.
    /// </summary>
    public void TutorialButtonClick()
    {
        if (m_ComboSlots[7] != null)
        {
            m_ComboSlots[7].OnClick();
        }   
    }
}
