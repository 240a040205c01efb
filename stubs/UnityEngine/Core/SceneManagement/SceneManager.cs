// Stand-in for the Unity engine's SceneManager: scenes have no content of their own (the host
// creates each scene's root objects on Engine.SceneLoaded). LoadScene takes effect at the end of the
// frame; a single load destroys every root object not kept by DontDestroyOnLoad.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single = 0,
		Additive = 1
	}

	public struct Scene
	{
		readonly string m_Name;

		internal Scene(string name)
		{
			m_Name = name;
		}

		public string name => m_Name;

		public bool isLoaded => m_Name != null && SceneManager.s_Loaded.Contains(m_Name);
	}

	public static class SceneManager
	{
		internal const string DontDestroyOnLoadScene = "DontDestroyOnLoad";

		internal static readonly List<string> s_Loaded = new List<string>();
		internal static string s_Active;

		public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);

		public static void LoadScene(string sceneName, LoadSceneMode mode) => Engine.QueueSceneLoad(sceneName, mode);

		public static Scene GetSceneByName(string name) => new Scene(name);

		/// <summary>Destroys that scene's root objects at the end of the frame; then the operation is done.</summary>
		public static AsyncOperation UnloadSceneAsync(string sceneName)
		{
			AsyncOperation op = new AsyncOperation();
			Engine.QueueSceneUnload(sceneName, op);
			return op;
		}
	}
}
