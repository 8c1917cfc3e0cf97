using System;
using System.Collections.Specialized;

namespace com.jalrovex.jremote
{
	/// <summary>
	/// A connection factory. Creates JConnection instances.
	/// </summary>
	/// <seealso cref= JConnection
	/// @since 3.0.0 </seealso>
	public interface JConnectionFactory
	{
		/// <summary>
		/// Create a connection instance.
		/// </summary>
		/// <returns> a connection instance </returns>
		/// <exception cref="JRemoteException"> </exception>
		JConnection getConnection();

		/// <summary>
		/// Create a connection instance.
		/// </summary>
		/// <param name="user"> the username for authentication </param>
		/// <param name="password"> the password for authentication
		/// @throws JRemoteException - if no host has been configured </param>
		JConnection getConnection(String user, String password);

		/// <summary>
		/// Create a connection instance and supply additional properties.
		/// </summary>
		/// <param name="user"> the username for authentication </param>
		/// <param name="password"> the password for authentication </param>
		/// <param name="props"> additional properties </param>
		JConnection getConnection(String user, String password, NameValueCollection props);

		/// <summary>
		/// Create a connection instance that authenticates with a Multi-Value account
		/// </summary>
		/// <param name="user"> the username for authentication </param>
		/// <param name="account"> the account to authenticate against </param>
		/// <param name="password"> the password for authentication </param>
		JConnection getConnection(String user, String account, String password);

		/// <summary>
		/// Create a connection instance which has been managed by a connection factory. Normally used in a JCA
		/// or more generic pooled environment
		/// </summary>
		/// <param name="handler"> the callback handler </param>
		JConnection getConnection(JConnectionCallbackHandler handler);
	}
}
