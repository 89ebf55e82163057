// Stand-in for the game server: the console program that runs it.
using System;
using System.Threading;

namespace StandIn
{
	/// <summary>
	/// dotnet run --project stubs/GameServer -- --klp 7000 --http 7001 [--seconds N]
	/// Ports 0 (the default) are ephemeral; the bound ports are printed. Runs until Ctrl+C, or N seconds.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			int klpPort = 0;
			int httpPort = 0;
			int seconds = 0;
			for (int i = 0; i + 1 < args.Length; i += 2)
			{
				int value;
				if (!int.TryParse(args[i + 1], out value))
				{
					Console.Error.WriteLine("not a number: " + args[i + 1]);
					return 2;
				}
				switch (args[i])
				{
					case "--klp": klpPort = value; break;
					case "--http": httpPort = value; break;
					case "--seconds": seconds = value; break;
					default:
						Console.Error.WriteLine("usage: GameServer [--klp PORT] [--http PORT] [--seconds N]");
						return 2;
				}
			}

			GameServer server = new GameServer();
			server.Start(klpPort, httpPort);
			Console.WriteLine("klp " + GameServer.Host + ":" + server.KlpPort);
			Console.WriteLine("http " + GameServer.Host + ":" + server.HttpPort);
			Console.Out.Flush();

			ManualResetEvent stop = new ManualResetEvent(false);
			Console.CancelKeyPress += delegate (object sender, ConsoleCancelEventArgs e) { e.Cancel = true; stop.Set(); };
			AppDomain.CurrentDomain.ProcessExit += delegate { stop.Set(); };
			if (seconds > 0)
				stop.WaitOne(seconds * 1000);
			else
				stop.WaitOne();
			server.Stop();
			return 0;
		}
	}
}
