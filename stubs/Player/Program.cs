// Stand-in for the Unity player executable: starts scene 0 (or, given arguments "<Tool> <values...>", the
// scene of that editor preview tool with those inspector values: see Host.ToolScenes), then reads commands from standard input,
// one a line (tap Type.Method[@Name][#n] [arg], input Name text, touch Name, key Escape, gui Label, wait N, screen), printing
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
				if (args.Length > 0)
					host.StartTool(args[0], args[1..]);
				else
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
