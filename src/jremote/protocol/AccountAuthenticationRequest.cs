/*
 * Carries a user name, account and password to the server as one serialized AccountUserCredentials
 * object. It shares the AuthenticationRequest type code with the other authentication request but
 * reports version 0.
 */
using System;
using com.jalrovex.framework.io;

namespace com.jalrovex.jremote.protocol
{
	public class AccountAuthenticationRequest:JRemoteRequest
	{
		internal AccountUserCredentials _userCredentials;
		
		public override int Type()
		{
			return TYPE.AuthenticationRequest;
		}
		
		public override int Version()
		{
			return 0;
		}
		
		/// <summary>
		/// The credentials object is built once here and writeObject sends it whole.
		/// </summary>
		public AccountAuthenticationRequest(String user, String account, String password) {
			_userCredentials = new AccountUserCredentials(user, account, password);
		}
		
		public override void writeObject(JalroVexObjectWriter writer, int version)
		{
			writer.writeObject(_userCredentials);
		}
		
		/// <summary>
		/// Replaces the credentials with whatever object the reader returns, and the cast throws if
		/// that object is not an AccountUserCredentials.
		/// </summary>
		public override void readObject(JalroVexObjectReader reader, int version)
		{
			_userCredentials = (AccountUserCredentials) reader.readObject();
		}
		
		/// <summary>
		/// Nested serializable holder written as three strings in the order user name, account,
		/// password; readObject expects the same order.
		/// </summary>
		public class AccountUserCredentials:JalroVexSerializable
		{		
			public int Type()
			{
				return TYPE.AccountUserCredentials;
			}
			
			public int Version()
			{
				return 0;
			}
			
			public String _userName = null;
			public String _account = null;
			public String _password = null;
			
			public AccountUserCredentials(String userName, String account, String password) {
				_userName = userName;
				_account = account;
				_password = password;
			}
			
			
			public virtual void  readObject(JalroVexObjectReader reader, int version)
			{
				_userName = reader.readString();
				_account = reader.readString();
				_password = reader.readString();
			}
			
			public virtual void  writeObject(JalroVexObjectWriter writer, int version)
			{
				writer.writeObject(_userName);
				writer.writeObject(_account);
				writer.writeObject(_password);
			}
		}
	}
}
