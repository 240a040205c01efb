// Stand-in for the iTween package: ShakePosition shakes an object's localPosition around where it was, fading out over the given time, then puts it back.
using UnityEngine;

public class iTween : MonoBehaviour
{
	Vector3 m_amount;
	float m_time;
	float m_elapsed;
	Vector3 m_startPosition;
	int m_frame;

	public static void ShakePosition(GameObject target, Vector3 amount, float time)
	{
		if (target == null)
			return;

		iTween tween = target.AddComponent<iTween>();
		tween.m_amount = amount;
		tween.m_time = time;
		tween.m_elapsed = 0f;
		tween.m_startPosition = target.transform.localPosition;
	}

	void Update()
	{
		m_elapsed += Time.deltaTime;
		if (m_elapsed >= m_time)
		{
			transform.localPosition = m_startPosition;
			Destroy(this);
			return;
		}

		// Alternates sides each frame, shrinking as the time runs out.
		float strength = 1f - m_elapsed / m_time;
		float side = (m_frame++ % 2 == 0) ? 1f : -1f;
		transform.localPosition = m_startPosition + m_amount * (strength * side);
	}
}
