/*
 * Fires onLongPress when a press is held longer than PressedTime seconds. OnPress(true) records
 * the start time with RealTime, and Update fires the event once. Releasing cancels it. OnLongPress
 * checks the current touch's deltaTime instead.
 */
using UnityEngine;

public class CheckLongPress : MonoBehaviour
{
	public float PressedTime = 1.5f;

	public EventDelegate onLongPress;

    private float pressTime;
    /// <summary>
    /// Seconds since the press began, meaningful only while bBeginPress is set.
    /// </summary>
    public float deltaTime { get { return RealTime.time - pressTime; } }

    private bool bBeginPress = false;

    public void OnLongPress()
    {
        // 사실 Unity의 Press이벤트에서 누르고있는시간을 DeltaTime으로 갖는다.
        // 하지만 자세히 보면 LongPress에서도 가지고있기 때문에 사용가능한거임.
        if (PressedTime < UICamera.currentTouch.deltaTime)
        {
            if (onLongPress != null)
                onLongPress.Execute();
        }


    }

    public void Update()
    {
        if (bBeginPress && PressedTime < deltaTime)
        {
            Debug.LogFormat("누르고있는시간:{0}", deltaTime);

            if (onLongPress != null)
                onLongPress.Execute();

            // Clearing the flag makes the event fire once per press.
            bBeginPress = false;
        }


    }

    public void OnPress(bool pressed)
    {
        if (pressed)
        {
            if (bBeginPress == true)
            {
                return;
            }

            bBeginPress = true;
            pressTime = RealTime.time;
        }
        else
        {
            bBeginPress = false;
        }
    }
}
