// Stand-in for the Unity player executable: starts scene 0, then reads commands from standard input,
// one a line (tap Type.Method [arg], input Name text, key Escape, gui Label, wait N, screen), printing
// the log as it goes; at the end of input it quits (OnApplicationQuit).
using System;

namespace Player
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			// The game's servers: the stand-in, in this process, unless GAME_SERVER names one already running.
			if (Environment.GetEnvironmentVariable("GAME_SERVER") == null)
				Environment.SetEnvironmentVariable("GAME_SERVER", GameServer.Server.Start(0));
			using (Host host = new Host(echo: true))
			{
				host.Start();
				string line;
				while (!host.HasQuit && (line = Console.In.ReadLine()) != null)
					host.Command(line);
				if (!host.HasQuit)
					host.Quit();
			}
			return 0;
		}
	}
}
