/*
 * Displays a row of up to seven star icons. Each icon has a frame and a lit StarOn child, both
 * found in Awake.
 */
using UnityEngine;

public class Item_Grade : MonoBehaviour
{
    private static int MaxGrade = 7;

    public struct GradeIcon
    {
        public UISprite m_Frame;
        public UISprite m_On;
    }

    private GradeIcon[] Icons = new GradeIcon[MaxGrade];

    // Use this for initialization
    void Awake()
    {
        Init();
    }

    void Init()
    {
        for (int i = 0; i < MaxGrade; i++)
        {
            string name = Helper.GetAppendString("Star{0}", i + 1);
            Icons[i].m_Frame = Helper.GetFindChildComponent<UISprite>(this.transform, name);
            Icons[i].m_On = Helper.GetFindChildComponent<UISprite>(Icons[i].m_Frame.transform, "StarOn");
        }
    }

    /// <summary>
    /// Shows iGradeLimit frames, lights the first iGrade of them and hides the remaining frames.
    /// For example, grade 3 with limit 5 shows five frames, lights three and hides stars six and
    /// seven. If the limit exceeds seven or the grade exceeds the limit, nothing changes.
    /// </summary>
    public void SetGrade( int iGrade , int iGradeLimit )
    {
        bool bSet = iGradeLimit <= MaxGrade && iGrade <= iGradeLimit;

        if (bSet)
        {
            int i = 0;
            for (; i < iGradeLimit; i++)
            {
                Icons[i].m_Frame.gameObject.SetActive(true);
                Icons[i].m_On.gameObject.SetActive(i < iGrade);
            }

            for (; i < MaxGrade; i++)
            {
                Icons[i].m_Frame.gameObject.SetActive(false);
            }
        }
    }

    public void Clear()
    {
        for (int i = 0; i < MaxGrade; i++)
        {
            Icons[i].m_Frame.gameObject.SetActive(false);
        }
    }
}
