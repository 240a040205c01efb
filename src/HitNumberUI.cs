/*
 * Shows a combo hit counter of up to three digits, each drawn by a sprite named after its value.
 * HitNumberUI finds the objects in Init, then on each SetHit restarts the counter sprite's fade
 * and splits the count into digits, lowest first. Each digit goes to a Battle_HitDigit_UI, which
 * sets its sprite after a short wait and shakes it, and to a Battle_HitDigitFx, which plays alpha
 * and scale tweens. Unreached digit slots are hidden.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;


public class Battle_HitDigitFx : MonoBehaviour
{
    private int m_Digit;
    private UISprite m_HitFx;

    private void Awake()
    {
        m_Digit = 0;
        m_HitFx = gameObject.GetComponent<UISprite>(); ;
        m_HitFx.spriteName = string.Empty;
    }

    /// <summary>
    /// Reacts only when the digit differs from the stored one: going from 12 to 22 hits replays the
    /// tens slot but not the ones slot.
    /// </summary>
    public void PutDigit(int nDigit)
    {        
        if (m_Digit != nDigit)
        {
            m_HitFx.spriteName = m_Digit.ToString();
            m_Digit = nDigit;
            gameObject.SetActive(true);
            StartFx();           
        }
    }

	public void StartFx()
	{
		// Setting value and from after Begin makes every replay start at 0.6 alpha rather than the
		// current one.
		TweenAlpha tTA = TweenAlpha.Begin(m_HitFx.gameObject, 0.2f, 0f, 0f);
		tTA.value = tTA.from = 0.6f;
		tTA.method = UITweener.Method.EaseIn;
		tTA.PlayForward();
		
		// Scales from (1, 1.2, 1) toward (0.8, 3.5, 1) over 0.2 s, stretching the sprite mostly
		// vertically.
		TweenScale TS = TweenScale.Begin(m_HitFx.gameObject, 0.2f, new Vector3(0.8f, 3.5f, 1.0f));
		TS.value = TS.from = new Vector3(1.0f, 1.2f, 1.0f);
		TS.method = UITweener.Method.EaseOut;
		TS.PlayForward();
	}
}

public class Battle_HitDigit_UI : MonoBehaviour
{
    static int MaxShakeYPos;

    private int m_Digit;
    private UISprite m_HitDigit;

    public float FrameTime = 0.03f;
    public float Amp = 0.5f;

    /// <summary>
    /// Rest position from Awake; every shake snaps back to it.
    /// </summary>
    Vector3 EndPos;

    void Awake()
    {
        m_Digit = 0;
        m_HitDigit = gameObject.GetComponent<UISprite>();
        m_HitDigit.spriteName = string.Empty;
        EndPos = m_HitDigit.transform.localPosition;
    }

    public void PutDigit(int nDigit)
    {
        if (m_Digit != nDigit)
        {
            gameObject.SetActive(true);
            m_Digit = nDigit;            
            StartFx();
        }
    }

    public void StartFx()
    {
        // Each call starts a new coroutine, timed by Time.deltaTime, so it follows Time.timeScale.
        StartCoroutine(TestShake());
    }

    /// <summary>
    /// Waits about 0.15 s, then shows the digit and applies four offsets, one each FrameTime
    /// seconds. With Amp 0.5 they are -2.5, 2, -1.5 and 1; the first is added to the current y, the
    /// rest to EndPos.y.
    /// </summary>
    IEnumerator TestShake()
    {
		float checkTime = 0.0f;

        while (0.15f > checkTime)
        {
			checkTime += Time.deltaTime;
            yield return null;
        }

        m_HitDigit.spriteName = m_Digit.ToString();

        Vector3 vTempPos = m_HitDigit.transform.localPosition;

        float[] ShakeYPos = new float[4] { -5*Amp, 4*Amp, -3* Amp, 2* Amp };
        int Index = 0;
        vTempPos.y += ShakeYPos[Index];
        m_HitDigit.transform.localPosition = vTempPos;        

        float NextTime = FrameTime;
        checkTime = 0.0f;

		while (true)
		{
			if (NextTime < checkTime)
			{
				Index++;
				if (4 > Index)
				{
					vTempPos.y = EndPos.y + ShakeYPos[Index];
					m_HitDigit.transform.localPosition = vTempPos;
					NextTime += FrameTime;
				}
				else
				{
					break;
				}
			}
			checkTime += Time.deltaTime;
			yield return null;
		}

        m_HitDigit.transform.localPosition = EndPos;
		yield break;
    }
}

public class HitNumberUI
{
    public static int MaxDigit;

    private UISprite spriteHit;  
    private UILabel labelAttack;
    private Battle_HitDigit_UI[] HitDigit = new Battle_HitDigit_UI[3];
    private Battle_HitDigitFx[] HitDigitFx = new Battle_HitDigitFx[3];

    /// <summary>
    /// Digit and effect children are looked up under HitChar by index; index 0 holds the ones
    /// digit.
    /// </summary>
    public void Init(Transform Parent)
    {
        spriteHit = Helper.GetFindChildrenComponent<UISprite>(Parent, "HitChar");

        for (int i = 0; i < 3; ++i)
        {
            string strDigitName = Helper.GetAppendString("HitDigit_{0}", i.ToString());
            HitDigit[i] = Helper.GetFindChildComponent<Battle_HitDigit_UI>(spriteHit.transform, strDigitName);

            string strFxName = Helper.GetAppendString("HitFx_{0}", i.ToString());
            HitDigitFx[i] = Helper.GetFindChildComponent<Battle_HitDigitFx>(spriteHit.transform, strFxName);
        }
        labelAttack = Helper.GetFindChildComponent<UILabel>(spriteHit.transform, "Label_Attack");

        labelAttack.gameObject.SetActive(false);
        Show(false);       
    }

    /// <summary>
    /// Show re-enables every slot before SetDigits hides the unused ones, so this order matters.
    /// </summary>
    public void SetHit(int Count)
    {
        Show(true);
        Start();
        SetDigits(Count);

        if(Singleton<SceneLoadingManager>.Instance.CurrentSceneType != GameDefine.e_SceneType.Pvp && Count > 2)
        {
            SetAttackValue(Count);
        }
    }

    /// <summary>
    /// Bonus is (Count - 1) * 2, so 5 hits give 8, formatted with thousands separators.
    /// </summary>
    public void SetAttackValue(int Count)
    {
        int Value = (Count - 1) * 2;

        labelAttack.gameObject.SetActive(true);
        string str = Helper.GetUIString("ComboBuffUp");
        labelAttack.text = Helper.GetAppendString(str, Value.ToString("#,##0"));
    }

    public void Reset()
    {
        labelAttack.gameObject.SetActive(false);
    }

    void Show(bool bShow = true)
    {
        spriteHit.enabled = bShow;
        for (int i = 0; i < 3; ++i)
        {
            HitDigit[i].gameObject.SetActive(bShow);
            HitDigitFx[i].gameObject.SetActive(bShow);
        }
    }

    void Start()
    {
        TweenAlpha tTA = TweenAlpha.Begin(spriteHit.gameObject, 0.4f, 0f, 1.5f);
        tTA.value = tTA.from = 1.0f;
        tTA.PlayForward();
    }

    /// <summary>
    /// Counts above 999 show as 999. For 42, slot 0 gets 2 and slot 1 gets 4; Number reaches 0, i
    /// moves to 2, and slot 2 is hidden. For 0, slots 1 and 2 are hidden.
    /// </summary>
    void SetDigits(int Count)
    {
        int i;
        int Number;

        if(Count > 999)
        {
            Number = 999;
        }
        else
        {
            Number = Count;
        }

        for (i = 0; i < 3; ++i)
        {
            int DigitValue = Number % 10;

            HitDigit[i].PutDigit(DigitValue);
            HitDigitFx[i].PutDigit(DigitValue);

            Number /= 10;
            if (Number == 0)
            {
                ++i;
                break;
            }
        }

        for (; i < 3; ++i)
        {
            HitDigit[i].gameObject.SetActive(false);
            HitDigitFx[i].gameObject.SetActive(false);
        }
    }
}
