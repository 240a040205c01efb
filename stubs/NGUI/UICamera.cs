// Stand-in for NGUI's UICamera: the event camera of the UI. mainCamera is the Camera beside the first UICamera that woke up; nothing is picked or drawn.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	// The touch (or mouse press) being handled; deltaTime is how long it has been held.
	public class MouseOrTouch
	{
		public float deltaTime = 0f;
	}

	public static MouseOrTouch currentTouch = new MouseOrTouch();

	static List<UICamera> list = new List<UICamera>();

	Camera mCamera;

	public static Camera mainCamera
	{
		get
		{
			foreach (UICamera cam in list)
			{
				if (cam != null && cam.mCamera != null)
					return cam.mCamera;
			}
			return null;
		}
	}

	void Awake()
	{
		mCamera = GetComponent<Camera>();
		if (mCamera == null)
			mCamera = gameObject.AddComponent<Camera>();
		list.Add(this);
	}

	void OnDestroy()
	{
		list.Remove(this);
	}
}
