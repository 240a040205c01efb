using UnityEngine;

/// <summary>
/// Reads the touch (mouse) input of the 3D scenes: which object was touched, found with a ray from
/// the main camera, and how far a held touch was dragged since the last frame.
/// </summary>
public class InputController
{
	private Vector3 m_PrevPos = Vector3.zero;

	public InputController()
	{
	}

	/// <summary>
	/// IsDown true reports only the frame the touch starts; false reports every frame it is held.
	/// Returns the transform of the collider hit, or null.
	/// </summary>
	public Transform Peeking(bool IsDown)
	{
		bool IsTouch = IsDown ? Input.GetMouseButtonDown(0) : Input.GetMouseButton(0);
		if(IsTouch == false)
			return null;

		Camera cam = Camera.main;
		if(cam == null)
			return null;

		Ray ray = cam.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		if(Physics.Raycast(ray, out hit))
			return hit.transform;

		return null;
	}

	/// <summary>
	/// Screen movement of a held touch since the previous call; zero on the first frame and when
	/// nothing is held.
	/// </summary>
	public Vector3 GetDragDelta()
	{
		if(Input.GetMouseButtonDown(0))
		{
			m_PrevPos = Input.mousePosition;
			return Vector3.zero;
		}

		if(Input.GetMouseButton(0))
		{
			Vector3 CurPos = Input.mousePosition;
			Vector3 Delta = CurPos - m_PrevPos;
			m_PrevPos = CurPos;
			return Delta;
		}

		return Vector3.zero;
	}
}
