using System.Security.Principal;

namespace com.jalrovex.jremote
{
	/// <summary>
	/// Callback handler for authentication events. Allows the client of a pooled connection factory to
	/// decide whether a connection should be {@code initialised}, {@code reused} or just {@code reinitialised}
	/// 
	/// @since 4.0.7
	/// </summary>
	public interface JConnectionCallbackHandler
	{
		/// <summary>
		/// Gets called when an initial connection attempt is made for the factory.
		/// </summary>
		/// <param name="subject"> the owner of this connection instance </param>
		/// <param name="connection"> the actual connection instance </param>
		/// <returns> whether the {@code connection} can be initialised for its real authentication </returns>
		bool initialise(GenericIdentity subject, JConnection connection);

		/// <summary>
		/// Gets called when an initialised connection attempt is made for the factory.
		/// 
		/// Note! This method should not be used to execute any write instructions to a connection 
		/// like() JFile.write() or JFile.writeU() because this should only be used to check the
		/// state of the current connection to ascertain that a pooled connection is still alive.
		/// </summary>
		/// <param name="subject"> the owner of this connection instance </param>
		/// <param name="connection"> the actual connection instance </param>
		/// <returns> whether the {@code connection} can be reused </returns>
		bool reuse(GenericIdentity subject, JConnection connection);

		/// <summary>
		/// Gets called when an initialised connection attempt is made that requires a new authentication to the server.
		/// 
		/// Note! This method should not be used to execute any write instructions to a connection 
		/// like() JFile.write() or JFile.writeU() because this should only be used to re-authenticate 
		/// the connection.
		/// </summary>
		/// <param name="subject"> the owner of this connection instance </param>
		/// <param name="connection"> the actual connection instance </param>
		/// <returns> whether the {@code connection} can be reinitialised for a subsequent authentication </returns>

		bool reinitialise(GenericIdentity subject, JConnection connection);
	}
}
