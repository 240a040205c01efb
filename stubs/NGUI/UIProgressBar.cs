// Stand-in for NGUI's UIProgressBar: keeps its value between 0 and 1. Nothing is drawn.
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); }
	}
}
