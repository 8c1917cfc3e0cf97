/*
 * Exercises client connections against a server that the ServerTest base class starts fresh for
 * each test. The tests cover credentials and extra properties, per-account file lookup, gzip
 * compression, server date and time, monitoring counters, and lock release on close. Relay sits
 * between client and server on its own loopback port and copies bytes each way, keeping a copy so
 * a test can look for markers in the traffic. OpenServerTests and TlsTests pass other
 * base-constructor arguments to start a server with no user or password, or with TLS certificate
 * files.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using com.jalrovex.framework;
using com.jalrovex.jremote;
using com.jalrovex.standin;
using Xunit;

namespace com.jalrovex.tests
{
	/// <summary>Connecting, date and time, monitoring, closing.</summary>
	public class ConnectionTests : ServerTest
	{
		[Fact]
		public void connectsWithUserAndPasswordAndPassesProperties()
		{
			// The extra properties are expected back in the "PROPERTIES" monitoring text, one
			// entry per attribute-mark-separated part, next to a licence_type=20 entry.
			NameValueCollection props = new NameValueCollection();
			props["colour"] = "blue";
			JConnection connection = factory().getConnection(USER, PASSWORD, props);
			string[] shown = connection.monitoring("PROPERTIES").Split(JalrovexConstants.AM);
			Assert.Contains("colour=blue", shown);
			Assert.Contains("licence_type=20", shown);
			connection.close();
			// A wrong password gives JAuthenticationException, while a stopped server gives the
			// broader JRemoteException.
			Assert.Throws<JAuthenticationException>(() => factory().getConnection(USER, "wrong"));
			Server.Stop();
			Assert.Throws<JRemoteException>(() => connect());
		}

		[Fact]
		public void connectsToAnAccount()
		{
			// An account is a folder under DataDir, and a file is a folder inside it. So ORDERS
			// opens through the SALES connection but gives null through the default-account
			// connection.
			Directory.CreateDirectory(Path.Combine(DataDir, "SALES", "ORDERS"));
			JConnection connection = factory().getConnection(USER, "SALES", PASSWORD);
			Assert.NotNull(connection.open("ORDERS"));
			Assert.Null(connect().open("ORDERS"));
			Assert.Throws<JAuthenticationException>(() => factory().getConnection(USER, "NOWHERE", PASSWORD));
			Assert.Throws<JAuthenticationException>(() => factory().getConnection(USER, "SALES", "wrong"));
		}

		[Fact]
		public void compressedConnectionGzipsBothWays()
		{
			// The factory is pointed at the relay's port rather than the server's, so every byte
			// of the compressed session passes through Up and Down, where "[GZIP" is sought in
			// each direction.
			Relay relay = new Relay(Server.Port);
			DefaultJConnectionFactory f = factory();
			f.Port = relay.Port;
			f.EnabledCompression = true;
			JFile file = createFile(f.getConnection(USER, PASSWORD), "BIG");
			// A long repeated run plus a multi-byte character, compared byte for byte after the
			// round trip, checks that compression leaves the record unchanged.
			JDynArray record = new JDynArray(new string('x', 4000) + JalrovexConstants.AM + "é");
			file.write("K", record);
			Assert.Equal(record.getBytes(), file.read("K").getBytes());
			Assert.True(relay.saw(relay.Up, "[GZIP"));
			Assert.True(relay.saw(relay.Down, "[GZIP"));
		}

		[Fact]
		public void dateAndTimeAreTheServers()
		{
			JConnection connection = connect();
			// The date counts days from 31 December 1967, so 1 January 1968 gives 1. The time, in
			// seconds since midnight, may be up to 5 s behind or 1 s ahead of the local clock.
			Assert.Equal((DateTime.Today - new DateTime(1967, 12, 31)).Days, connection.date());
			Assert.InRange(connection.time(), DateTime.Now.TimeOfDay.TotalSeconds - 5, DateTime.Now.TimeOfDay.TotalSeconds + 1);
		}

		[Fact]
		public void monitoringCountsConnectionsAndLocks()
		{
			JConnection a = connect();
			JConnection b = connect();
			createFile(a, "F", "K");
			a.open("F").readU("K", false);
			// The counts are server-wide: b sees both connections and the lock taken by a.
			Assert.Equal("2", b.monitoring("CONNECTIONS"));
			Assert.Equal("1", b.monitoring("LOCKS"));
			Assert.Throws<JRemoteException>(() => b.monitoring("NOTHING"));
		}

		[Fact]
		public void closeReleasesTheConnectionsLocks()
		{
			JConnection a = connect();
			JFile fileB = createFile(connect(), "F", "K");
			a.open("F").readU("K", false);
			Assert.Throws<JRecordLockedException>(() => fileB.readU("K", false));
			a.close();
			// Polls hasLock at most 100 times, 50 ms apart (about 5 s), so the read runs only once
			// the server has dropped a's lock.
			for (int tries = 0; fileB.hasLock("K") && tries < 100; tries++) Thread.Sleep(50);
			Assert.Equal("K", fileB.readU("K", false).get(2));
		}

		/// <summary>Relays one connection to the server, keeping what passes each way.</summary>
		private class Relay
		{
			/// <summary>
			/// Port is the one the system picked for the listener bound to port 0. Up logs
			/// client-to-server bytes and Down logs server-to-client bytes.
			/// </summary>
			public readonly int Port;
			public readonly MemoryStream Up = new MemoryStream();
			public readonly MemoryStream Down = new MemoryStream();

			public Relay(int target)
			{
				TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
				listener.Start();
				Port = ((IPEndPoint) listener.LocalEndpoint).Port;
				// Accepting runs in the background so the constructor can return Port before the
				// client connects. The listener takes one client, then stops.
				Task.Run(() =>
				{
					Stream client = listener.AcceptTcpClient().GetStream();
					Stream server = new TcpClient("127.0.0.1", target).GetStream();
					pipe(client, server, Up);
					pipe(server, client, Down);
					listener.Stop();
				});
			}

			private static void pipe(Stream from, Stream to, MemoryStream log)
			{
				// Each chunk is logged under a lock on the log before it is forwarded, so saw can
				// read the log while copying goes on. Copying ends when Read returns 0.
				Task.Run(() =>
				{
					byte[] b = new byte[8192];
					int n;
					while ((n = from.Read(b, 0, b.Length)) > 0)
					{
						lock (log) log.Write(b, 0, n);
						to.Write(b, 0, n);
					}
				});
			}

			public bool saw(MemoryStream log, string text)
			{
				// Latin1 turns every byte into one character, so any binary traffic decodes and
				// ASCII markers can be matched.
				lock (log) return Encoding.Latin1.GetString(log.ToArray()).Contains(text);
			}
		}
	}

	public class OpenServerTests : ServerTest
	{
		/// <summary>
		/// Null user and password, with no TLS.
		/// </summary>
		public OpenServerTests() : base(null, null, false)
		{
		}

		[Fact]
		public void connectsWithoutCredentialsToAServerWithoutAuthentication()
		{
			Assert.Equal("1", factory().getConnection().monitoring("CONNECTIONS"));
		}
	}

	public class TlsTests : ServerTest
	{
		public TlsTests() : base(USER, PASSWORD, true)
		{
		}

		[Fact]
		public void encryptedConnectionNeedsTheCertificateName()
		{
			// With SSL enabled but no CertificateDN the connection is expected to fail, and with
			// "localhost" it succeeds.
			DefaultJConnectionFactory f = factory();
			f.EnabledSSL = true;
			Assert.Throws<JRemoteException>(() => f.getConnection(USER, PASSWORD));
			f.CertificateDN = "localhost";
			Assert.Equal("1", f.getConnection(USER, PASSWORD).monitoring("CONNECTIONS"));
		}
	}
}
