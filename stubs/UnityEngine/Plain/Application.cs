// Stand-in for the Unity engine's Application: opening a URL prints it. Quit ends the game as a
// player does: OnApplicationQuit goes to the behaviours (Engine.Quit), then the `quitting` event
// runs; when no host handles `quitting`, the process exits.
using System;

namespace UnityEngine
{
	public static class Application
	{
		/// <summary>Raised by Quit after OnApplicationQuit; a host that handles it (Player, tests) decides how to stop, else the process exits.</summary>
		public static event Action quitting;

		public static void OpenURL(string url)
		{
			Console.Out.WriteLine("Application.OpenURL: " + url);
		}

		public static void Quit()
		{
			Console.Out.WriteLine("Application.Quit");
			Engine.Quit();
			Action handler = quitting;
			if (handler != null)
				handler();
			else
				Environment.Exit(0);
		}
	}
}
