using System;
using System.IO;
using com.jalrovex.jremote;
using com.jalrovex.standin;
using Xunit;

namespace com.jalrovex.tests
{
	/// <summary>
	/// Starts the stand-in server on a free loopback port with a new data folder for each test.
	/// </summary>
	public abstract class ServerTest : IDisposable
	{
		protected const string USER = "demo";
		protected const string PASSWORD = "secret";
		protected static readonly string AM = com.jalrovex.framework.JalrovexConstants.AM.ToString();
		protected readonly string DataDir = Path.Combine(Path.GetTempPath(), "jalrovex-" + Guid.NewGuid().ToString("N"));
		protected readonly JalrovexServer Server;

		protected ServerTest() : this(USER, PASSWORD, false)
		{
		}

		protected ServerTest(string user, string password, bool tls)
		{
			Server = new JalrovexServer(DataDir, null, user, password, tls ? "tls/cert.pem" : null, tls ? "tls/key.pem" : null, 0);
			Server.Start();
		}

		protected DefaultJConnectionFactory factory()
		{
			DefaultJConnectionFactory factory = new DefaultJConnectionFactory();
			factory.Host = "127.0.0.1";
			factory.Port = Server.Port;
			return factory;
		}

		protected JConnection connect()
		{
			return factory().getConnection(USER, PASSWORD);
		}

		/// <summary>Makes a file of the default account with the given records.</summary>
		protected JFile createFile(JConnection connection, string name, params string[] keys)
		{
			string dir = Path.Combine(DataDir, JalrovexServer.DEFAULT_ACCOUNT, name);
			Directory.CreateDirectory(dir);
			JFile file = connection.open(name);
			foreach (string key in keys) file.write(key, new JDynArray("rec" + AM + key));
			return file;
		}

		public void Dispose()
		{
			Server.Stop();
			Directory.Delete(DataDir, true);
		}
	}

	/// <summary>Tests that change Overides run alone, as the settings are the process's.</summary>
	[CollectionDefinition("Overides", DisableParallelization = true)]
	public class OveridesCollection
	{
	}
}
