// Stand-in for the Jalrovex database server, not the server itself: it listens on loopback and
// keeps accounts, files and records in folders, so that the library's calls run over a real socket.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Threading;

namespace com.jalrovex.standin
{
	/// <summary>
	/// Each folder under the data folder is an account, each folder in an account a file, and each
	/// regular file in that a record named by its key. Shared state is guarded by Sync.
	/// </summary>
	public class JalrovexServer
	{
		public const string DEFAULT_ACCOUNT = "MAIN";

		public int Port;
		public readonly string DataDir;
		public readonly string Account;
		private string user;
		private string password;
		private X509Certificate2 certificate;
		private TcpListener listener;

		internal readonly object Sync = new object();
		internal readonly Dictionary<string, Session> Locks = new Dictionary<string, Session>();
		internal readonly List<Session> Sessions = new List<Session>();

		/// <summary>
		/// With no user, any login is taken. With a certificate and key (PEM), connections are TLS.
		/// </summary>
		public JalrovexServer(string dataDir, string account, string user, string password, string certFile, string keyFile, int port)
		{
			DataDir = Path.GetFullPath(dataDir);
			Account = account ?? DEFAULT_ACCOUNT;
			this.user = user;
			this.password = password;
			if (certFile != null) certificate = X509Certificate2.CreateFromPemFile(certFile, keyFile);
			Port = port;
			Directory.CreateDirectory(accountDir(Account));
		}

		public void Start()
		{
			listener = new TcpListener(IPAddress.Loopback, Port);
			listener.Start();
			Port = ((IPEndPoint) listener.LocalEndpoint).Port;
			new Thread(accept) { IsBackground = true }.Start();
		}

		public void Stop()
		{
			listener.Stop();
			lock (Sync)
			{
				foreach (Session s in Sessions.ToArray()) s.Client.Close();
			}
		}

		private void accept()
		{
			try
			{
				while (true)
				{
					TcpClient client = listener.AcceptTcpClient();
					new Thread(() => serve(client)) { IsBackground = true }.Start();
				}
			}
			catch (Exception)
			{
				// The listener was stopped.
			}
		}

		private void serve(TcpClient client)
		{
			Session session = null;
			try
			{
				Stream stream = client.GetStream();
				if (certificate != null)
				{
					SslStream ssl = new SslStream(stream);
					ssl.AuthenticateAsServer(certificate);
					stream = ssl;
				}
				session = new Session(this, client, stream);
				lock (Sync) Sessions.Add(session);
				session.run();
			}
			catch (Exception)
			{
				// The client went away, or its TLS handshake failed.
			}
			finally
			{
				if (session != null) session.end();
				client.Close();
			}
		}

		internal bool login(string user, string password)
		{
			return this.user == null || (this.user == user && this.password == password);
		}

		internal string accountDir(string account)
		{
			return Path.Combine(DataDir, account);
		}
	}
}
