using UnityEngine;

/// <summary>
/// Android back key. The newest open pop-up takes it first; with none open, the exit dialog is
/// shown.
/// </summary>
public class KeyController : MonoBehaviour
{
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape) == false)
			return;

		if (Singleton<UIPopupManager>.Instance.OnEscProcess() == false)
		{
			Singleton<GameManager>.Instance.GameExit();
		}
	}
}
