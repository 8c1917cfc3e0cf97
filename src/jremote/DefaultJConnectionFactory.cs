/*
 * Creates connections by opening a JRemoteSocketConnection to the configured host and port,
 * authenticating on it, optionally sending extra properties, and wrapping the result in
 * JConnectionImpl. Host, Port, SSL, compression and certificate DN are plain fields set
 * beforehand. Every getConnection call reads them and opens a new socket connection. The
 * user/password overloads all funnel into the three-argument one, while the account overloads take
 * a separate path.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using com.jalrovex.jremote.io;

namespace com.jalrovex.jremote
{
	/// <summary>
	/// Default connection factory. Creates {@code JConnection} instances.
	/// </summary>
	public class DefaultJConnectionFactory : JConnectionFactory
	{

		public DefaultJConnectionFactory() { }

		/// <summary>
		/// Used when Port is never set.
		/// </summary>
		public const int DEFAULT_PORT = 20002;

		private string _host = null;
		private int _port = DEFAULT_PORT;

		private bool enableSSL = false;
    	private bool enableCompression = false;
    	private string certDN = null;

    	/// <summary>
    	/// The user/password path sends this as "licence_type" in the caller's properties.
    	/// </summary>
    	private string JALROVEX_PRODUCT_JREMOTECS = "20";

		/// <summary>
		/// {@inheritDoc}
		/// </summary>
		public virtual string Host
		{
			get
			{
				return _host;
			}
			set
			{
				_host = value;
			}
		}

		/// <summary>
		/// {@inheritDoc}
		/// </summary>
		public virtual int Port
		{
			get
			{
				return _port;
			}
			set
			{
				_port = value;
			}
		}

		/// <summary>
		/// {@inheritDoc}
		/// </summary>
		public virtual bool EnabledSSL
		{
			get
			{
				return enableSSL;
			}
			set
			{
				enableSSL = value;
			}
		}

		/// <summary>
		/// {@inheritDoc}
		/// </summary>
		public virtual bool EnabledCompression
		{
			get
			{
				return enableCompression;
			}
			set
			{
				enableCompression = value;
			}
		}

		/// <summary>
		/// {@inheritDoc}
		/// </summary>
		public virtual string CertificateDN
		{
			get
			{
				return certDN;
			}
			set
			{
				certDN = value;
			}
		}

		/// <summary>
		/// {@inheritDoc}
		/// </summary>
		public virtual JConnection getConnection()
		{
			return getConnection(null, null);
		}

		/// <summary>
		/// {@inheritDoc}
		/// </summary>
		public virtual JConnection getConnection(string user, string password)
		{
			return getConnection(user, password, (NameValueCollection)null);
		}

		/// <summary>
		/// {@inheritDoc}
		/// </summary>
		public virtual JConnection getConnection(string user, string password, NameValueCollection props)
		{
			JConnection conn = null;

			try
			{

				// The socket properties carry the factory's SSL and compression settings, with or
				// without props.
				NameValueCollection connProps = getConnectionProperties(props);
				// This is added after connProps was copied, so the value reaches the server only
				// through setProperties, and the caller's collection is changed.
				if (props != null)
				{
					props["licence_type"] = JALROVEX_PRODUCT_JREMOTECS;
				}

				AbstractJRemoteConnection remoteConnection = new JRemoteSocketConnection(_host, _port, connProps);

				// True only for the exact, case-sensitive "yes"; a missing key gives null and so
				// false.
				bool allowInput = (props != null && props.Get("allowInput") == "yes");

				// Authenticate
				remoteConnection.authenticate(user, password);

				if (props != null)
				{
					// Properties go out only after authentication succeeds.
					remoteConnection.setProperties(props);
				}
				conn = new JConnectionImpl(remoteConnection, allowInput);

				// Terminal output is written to the process's standard output.
				conn.TerminalOutputWriter = new StreamWriter(Console.OpenStandardOutput());

			}
			catch (JAuthenticationException ae)
			{
				throw ae;
			}
			catch (JRemoteException je)
			{
				// Other JRemoteExceptions are replaced by a new one carrying only the message;
				// authentication failures propagate as the same object.
				throw new JRemoteException(je.Message);
			}

			return conn;
		}

		/// <summary>
		/// {@inheritDoc}
		/// </summary>
		protected virtual JConnection getConnection(string user, string password, bool allowInput)
		{
			NameValueCollection props = new NameValueCollection();
			// Only allowInput is set here; the three-argument overload adds licence_type.
			props["allowInput"] = allowInput ? "yes" : "no";
			return getConnection(user, password, props);
		}

		/// <summary>
		/// {@inheritDoc}
		/// </summary>
		public virtual JConnection getConnection(string user, string account, string password)
		{
			return getConnection(user, account, password, null);
		}

		/// <summary>
		/// {@inheritDoc}
		/// </summary>
		public virtual JConnection getConnection(string user, string account, string password, NameValueCollection props)
		{
			JConnection conn = null;

			try
			{

				// Unlike the user/password path, socket properties come from the factory settings
				// alone, no licence_type is added and no terminal writer is set.
				NameValueCollection connProps = getConnectionProperties();

				AbstractJRemoteConnection remoteConnection = new JRemoteSocketConnection(_host, _port, connProps);

				// Authenticate
				remoteConnection.authenticate(user, account, password);

				if (props != null)
				{
					remoteConnection.setProperties(props);
				}

				conn = new JConnectionImpl(remoteConnection);

			}
			catch (JAuthenticationException ae)
			{
				throw ae;
			}
			catch (JRemoteException je)
			{
				throw new JRemoteException(je.Message);
			}

			return conn;
		}

		/// <summary>
		/// {@inheritDoc}
		/// </summary>
		public virtual JConnection getConnection(JConnectionCallbackHandler handler)
		{
			// Always throws NotSupportedException.
			throw new System.NotSupportedException("Not available in an unmanaged environment");
		}

		/// <summary>
		/// Return a set of connection properties including the SSL and compression details.
		/// </summary>
		protected NameValueCollection getConnectionProperties()
		{

			return getConnectionProperties(null);

		}

		protected virtual NameValueCollection getConnectionProperties(NameValueCollection props)
		{
			NameValueCollection connProps = new NameValueCollection();

			// Stored as the strings "true" and "false"; CertDN may be null.
			connProps["SSL"] = (enableSSL ? "true" : "false");
			connProps["compression"] = (enableCompression ? "true" : "false");
			connProps["CertDN"] = certDN;

			if (props != null)
			{
				// Caller keys overwrite these defaults: with enableSSL false, props["SSL"] =
				// "true" leaves "true" in connProps.
				foreach(string key in props.AllKeys) {
					connProps[key] = props[key];
				}
			}

			return connProps;
		}
	}
}
