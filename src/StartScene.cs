/*
 * Boot scene. Its Awake starts the plugin and its session, copies inspector settings into the
 * static flags of GameManager, NetworkManager and AssetBundleManager, and keeps the screen awake.
 */
using UnityEngine;

public class StartScene : MonoBehaviour
{
	[SerializeField] private int Apkver;
	[SerializeField] private bool IsOneStore;
    
	[SerializeField] private bool m_IsTestBuild;

	[SerializeField] private bool IsDevelopPath = true;	// 개발자 접근 경로 허용 여부

	private void Awake()
	{
		// Igaworks 초기화
		IgaworksUnityAOS.IgaworksUnityPluginAOS.InitPlugin();
		IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.startApplication();
		IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.startSession();

		GameManager.IsAssetBundle = true;
		GameManager.IsOneStore = IsOneStore;

		NetworkManager.IsConnectServer = true;
		// IsDevelopBuild is always false here, while IsTestBuild follows the inspector.
		NetworkManager.IsDevelopBuild = false;
		NetworkManager.IsTestBuild = m_IsTestBuild;

        Screen.sleepTimeout = SleepTimeout.NeverSleep;

		AssetBundleManager.ApkVer = Apkver;
		// Runs last, once ApkVer and the flags above are set.
		Singleton<AssetBundleManager>.Instance.StartProcess(IsDevelopPath);
	}

	
}
