/*
 * Shows a smoothed frame time and frame rate as a blue label near the bottom-right of the screen.
 */
using UnityEngine;

public class FPSDisplay : MonoBehaviour
{
	float deltaTime = 0.0f;
	
	void Update() {
		// This is an exponential moving average: each frame moves the estimate 10% of the way
		// toward the newest delta.
		deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
		
	}
	
	void OnGUI() {
		int w = Screen.width, h = Screen.height;
		Rect rect = new Rect(w - 200, h - 20, 100, 20);
		GUIStyle style = new GUIStyle ();
		
		style.alignment = TextAnchor.UpperLeft;
		style.fontSize = 20;
		style.normal.textColor = new Color(0.0f, 0.0f, 1.0f, 1.0f);
		float msec = deltaTime * 1000.0f;
		float fps = 1.0f / deltaTime;
		string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
		GUI.Label(rect, text, style);
	}
}
