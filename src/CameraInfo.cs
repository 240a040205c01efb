/*
 * Describes one camera setup. Init copies any child tween components onto the shared camera
 * transform held by CameraManager and disables the originals, so the copies move the real camera.
 * A setup with no tweens counts as fixed. SetActive shows or hides the setup, restarting or
 * stopping its copied tweens and applying its field of view. In battle, hardcore battle and PvP
 * scenes, LateUpdate copies a fixed setup's local position, rotation and scale onto the shared
 * camera every frame.
 */
using UnityEngine;

using CameraDefine;

public class CameraInfo : MonoBehaviour
{
	[SerializeField]
	public float		m_Fov = 45.0f;

	public e_CameraType CameraType { get; private set; }
	public Transform thisTransform { get; private set; }

	private bool m_IsFixedCamera;
	private GameObject thisGameObject;
	private UITweener[] CopyTweens;
	
	// Use this for initialization
	public void Init (e_CameraType Type) 
	{
		thisTransform = transform;
		thisGameObject = gameObject;
		
		CameraType	= Type;
		
		UITweener[] Tweens = thisTransform.GetComponentsInChildren<UITweener>();

		if (Tweens.Length > 0)
		{
			CopyTweens = new UITweener[Tweens.Length];
			
			for (int i = 0; i < Tweens.Length; ++i)
			{
				CopyTweens[i] = Helper.CopyComponent<UITweener>(Tweens[i], Singleton<CameraManager>.Instance.m_transCamera.gameObject);
				// The original stays disabled so that only the copy on the shared camera animates.
				Tweens[i].enabled = false;
			}

			m_IsFixedCamera = false;
		}
		else
		{
			m_IsFixedCamera = true;
		}
		
		// Every setup starts hidden, so callers must call SetActive(true) to use it.
		SetActive (false);
	}
	
	public void SetActive (bool IsActive)
	{
		thisGameObject.SetActive( IsActive );
		
		if (IsActive)
		{
			if (!m_IsFixedCamera)
			{
				foreach (UITweener Tween in CopyTweens)
				{
					// Rewinding before playing forward restarts the animation from its first frame
					// each time the setup is shown.
					Tween.ResetToBeginning();
					Tween.PlayForward();
				}
			}

			Singleton<CameraManager>.Instance.SetFov( m_Fov );
		}
		else
		{
			if (!m_IsFixedCamera)
			{
				foreach (UITweener Tween in CopyTweens)
				{
					Tween.enabled = false;
				}
			}
		}
	}
	
	void LateUpdate ()
	{
		if(Singleton<SceneLoadingManager>.Instance.CurrentSceneType == GameDefine.e_SceneType.Battle || Singleton<SceneLoadingManager>.Instance.CurrentSceneType == GameDefine.e_SceneType.Battle_HardCore || Singleton<SceneLoadingManager>.Instance.CurrentSceneType == GameDefine.e_SceneType.Pvp)
		{
			if(m_IsFixedCamera)
			{
				if (Singleton<CameraManager>.Instance.m_transCamera != null && thisTransform != null)
				{
					Singleton<CameraManager>.Instance.m_transCamera.localPosition = thisTransform.localPosition;
					Singleton<CameraManager>.Instance.m_transCamera.localRotation = thisTransform.localRotation;
					Singleton<CameraManager>.Instance.m_transCamera.localScale = thisTransform.localScale;
				}
			}
		}
	}
}
