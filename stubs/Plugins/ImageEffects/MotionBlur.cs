// Stand-in for the Standard Assets image effect MotionBlur: a camera component switched on and off; nothing is rendered.
using UnityEngine;

public class MotionBlur : MonoBehaviour
{
	public void SetActive(bool IsActive)
	{
		enabled = IsActive;
	}
}
