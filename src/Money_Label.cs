/*
 * Writes an integer amount into the attached label with thousands separators, for example 1234567
 * as "1,234,567".
 */
using UnityEngine;

public class Money_Label : MonoBehaviour
{
    UILabel m_Label;

    void Awake()
    {
        m_Label = GetComponent<UILabel>();
    }

    public void SetMoney( int Money )
    {
        m_Label.text = Money.ToString("#,##0");
    }
}
