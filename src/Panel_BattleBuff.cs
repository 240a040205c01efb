/*
 * Lays out buff icons in a row by cloning a hidden template sprite. Timed and untimed buffs are
 * kept in two dictionaries keyed by buff index. Each timed icon runs a coroutine that fills its
 * cooldown overlay and then destroys the icon. Each expiry, untimed addition or partial clear
 * calls ChangePostion, which repacks the row with untimed icons first.
 */
using UnityEngine;
using System.Collections;
using GameDB;
using System.Collections.Generic;
using ProtocolBuffer;

public class Panel_BattleBuff : MonoBehaviour 
{
    private Transform thisTransform;
    private Transform m_Source;

    private float m_PosX        = 0.0f;
    private float m_PosY        = 0.0f;
    private float m_fGap        = 0.0f;

    private SortedDictionary<int, Transform> m_dicBuff = new SortedDictionary<int, Transform>();
    private SortedDictionary<int, Transform> m_dicNoTimeBuff = new SortedDictionary<int, Transform>();


	void Awake()
    {
        thisTransform = this.transform;
        m_Source = Helper.FindChild(thisTransform, "Sprite_Source");

        m_PosX = m_Source.localPosition.x;
        m_PosY = m_Source.localPosition.y;

        UISprite spriteTemp = m_Source.GetComponent<UISprite>();
        // Icons are spaced by 1.1 times the template's width, so a 60-wide sprite puts icon i at
        // m_PosX plus 66 times i.
        m_fGap = spriteTemp.width * 1.1f;

        m_Source.gameObject.SetActive(false);
	}

    public void CreateClone(BuffSetInfo Buff, float RemainTime)
    {
        // The new icon takes the slot after all existing ones. A buff index already in its own
        // dictionary is ignored, though the same index can appear once in each dictionary.
        int i = m_dicBuff.Count + m_dicNoTimeBuff.Count;

        if (Buff.IsTimeLimit)
        {
            if (m_dicBuff.ContainsKey(Buff.Index))
                return;

            GameObject GO       = (GameObject)Instantiate(m_Source.gameObject);
            GO.transform.parent = thisTransform;
            GO.transform.localPosition  = new Vector3(m_PosX + (i * m_fGap), m_PosY, 0.0f);
            GO.transform.localScale     = Vector3.one;        
            GO.SetActive(true);

            UISprite spriteTemp = GO.GetComponent<UISprite>();
            if (spriteTemp != null)
            {
                spriteTemp.spriteName = Buff.strIconName;
               
                m_dicBuff.Add(Buff.Index, GO.transform);

                // Timed icons are not repacked when added, only when one expires or a group is
                // cleared. The coroutine is given the remaining time of the first entry in
                // Buff.Buff.
                StartCoroutine(Coroutine_CoolTime(Buff.Index, GO.transform, Buff.fMaxTime, Buff.Buff[0].RemainTime));
            }
        }
        else
        {
            if (m_dicNoTimeBuff.ContainsKey(Buff.Index))
                return;

            GameObject GO       = (GameObject)Instantiate(m_Source.gameObject);
            GO.transform.parent = thisTransform;
            GO.transform.localPosition = new Vector3(m_PosX + (i * m_fGap), m_PosY, 0.0f);
            GO.transform.localScale    = Vector3.one;
            GO.SetActive(true);

            UISprite spriteTemp = GO.GetComponent<UISprite>();
            if (spriteTemp != null)
            {
                // Untimed icons hide the cooldown overlay, since no coroutine ever fills it for
                // them.
                UISprite sprite = Helper.GetFindChildComponent<UISprite>(GO.transform, "Sprite_Cooltime");
                sprite.gameObject.SetActive(false);

                spriteTemp.spriteName = Buff.strIconName;

                m_dicNoTimeBuff.Add(Buff.Index, GO.transform);

                ChangePostion();
            }           
        }
    }

    IEnumerator Coroutine_CoolTime(int Index, Transform Tr, float MaxTime, float RemainTime)
    {
        UISprite spriteCoolTime = Helper.GetFindChildComponent<UISprite>(Tr, "Sprite_Cooltime");

        // Real time is used, so the countdown ignores Time.timeScale. With MaxTime 10 and
        // RemainTime 6, the fill starts at 0.4, reaches 0.7 after 3 seconds, and the loop ends
        // once more than 6 seconds have passed.
        float fStartTime        = Time.realtimeSinceStartup;
        float fElapsedTime      = 0.0f;        

        while (fElapsedTime <= RemainTime)
        {
            fElapsedTime = Time.realtimeSinceStartup - fStartTime;
            float fPercent = (RemainTime - fElapsedTime) / MaxTime;

            spriteCoolTime.fillAmount = 1.0f - fPercent;

            yield return null;
        }

        // The entry is removed before the object is destroyed and the row repacked, so
        // ChangePostion never touches the destroyed transform.
        m_dicBuff.Remove(Index);

        DestroyImmediate(Tr.gameObject);
        
        ChangePostion();
    }

    private void ChangePostion()
    {
        int i = 0;

        // Both dictionaries are sorted by buff index. Untimed icons come first in ascending index,
        // followed by timed icons in ascending index.
        foreach (Transform Tr in m_dicNoTimeBuff.Values)
        {
            Tr.localPosition = new Vector3(m_PosX + (i * m_fGap), m_PosY, 0.0f);
            ++i;
        }

        foreach (Transform Tr in m_dicBuff.Values)
        {
            Tr.localPosition = new Vector3(m_PosX + (i * m_fGap), m_PosY, 0.0f);
            ++i;
        }
    }

    public void AllBuffClear()
    {
        // Coroutines are stopped first so that none of them later removes or destroys an icon this
        // method has already destroyed.
        StopAllCoroutines();

        foreach (Transform Tr in m_dicBuff.Values)
            DestroyImmediate(Tr.gameObject);

        m_dicBuff.Clear();

        foreach (Transform Tr in m_dicNoTimeBuff.Values)
            DestroyImmediate(Tr.gameObject);

        m_dicNoTimeBuff.Clear();
    }

    public void AllActiveBuffClear()
    {
        // Only timed icons have coroutines here, so stopping all coroutines affects just the group
        // being cleared.
        StopAllCoroutines();

        foreach (Transform Tr in m_dicBuff.Values)
            DestroyImmediate(Tr.gameObject);

        m_dicBuff.Clear();

        ChangePostion();
    }

    public void AllPassiveBuffClear()
    {       
        // Cooldown coroutines keep running, and the remaining timed icons are moved left to fill
        // the gaps.
        foreach (Transform Tr in m_dicNoTimeBuff.Values)
            DestroyImmediate(Tr.gameObject);

        m_dicNoTimeBuff.Clear();

        ChangePostion();
    }
}
