// Stand-in of the game's servers: the patch files, the game API and the chat, on 127.0.0.1.
// Run alone with GAME_PORT=<port>; the Player starts it in-process when GAME_SERVER is not set.
using System;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace GameServer
{
	public static class Server
	{
		static WebApplication s_App;

		/// <summary>Starts the server on 127.0.0.1 at the port (0 picks a free one) and returns "127.0.0.1:port".</summary>
		public static string Start(int port)
		{
			if (port == 0)
			{
				System.Net.Sockets.TcpListener probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
				probe.Start();
				port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			WebApplicationBuilder builder = WebApplication.CreateBuilder();
			builder.Logging.ClearProviders();
			WebApplication app = builder.Build();
			app.Urls.Add("http://127.0.0.1:" + port);
			app.UseWebSockets();
			Patch.Map(app);
			Packets.Map(app);
			Chat.Map(app);
			app.StartAsync().Wait();
			s_App = app;
			return "127.0.0.1:" + port;
		}

		public static void Main(string[] args)
		{
			string port = Environment.GetEnvironmentVariable("GAME_PORT") ?? "5080";
			Console.WriteLine("GameServer on " + Start(int.Parse(port)));
			s_App.WaitForShutdown();
		}
	}
}
