// Stand-in for the Jalrovex database server, not the server itself: see JalrovexServer.cs.
using System;
using System.Threading;
using com.jalrovex.jremote;

namespace com.jalrovex.standin
{
	public class Program
	{
		/// <summary>
		/// --port N, --data DIR, --account NAME, --user NAME --password PASS, --cert FILE --key FILE.
		/// </summary>
		public static void Main(string[] args)
		{
			string data = "data", account = null, user = null, password = null, cert = null, key = null;
			int port = DefaultJConnectionFactory.DEFAULT_PORT;
			for (int i = 0; i + 1 < args.Length; i += 2)
			{
				string value = args[i + 1];
				switch (args[i])
				{
					case "--port": port = int.Parse(value); break;
					case "--data": data = value; break;
					case "--account": account = value; break;
					case "--user": user = value; break;
					case "--password": password = value; break;
					case "--cert": cert = value; break;
					case "--key": key = value; break;
					default: Console.Error.WriteLine("Unknown option " + args[i]); return;
				}
			}
			JalrovexServer server = new JalrovexServer(data, account, user, password, cert, key, port);
			server.Start();
			Console.WriteLine("Jalrovex stand-in server on 127.0.0.1:" + server.Port + ", data in " + server.DataDir + ", account " + server.Account);
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
