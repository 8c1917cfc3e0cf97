/*
 * Sends login credentials as a nested UserCredentials object. It uses the same type code as the
 * account-based request but reports version 1. Besides the name and password, the credentials
 * carry a seed and a count of failed login attempts, and both travel in either direction of
 * serialization.
 */
using System;
using com.jalrovex.framework.io;

namespace com.jalrovex.jremote.protocol
{
	public class AuthenticationRequest : JRemoteRequest
	{
		internal UserCredentials userCredentials;
		
		public override int Type()
		{
			return TYPE.AuthenticationRequest;
		}
		
		public override int Version()
		{
			return 1;
		}
		
		public AuthenticationRequest(String user, String password)
		{
			userCredentials = new UserCredentials(user, password);
		}
		
		public override void  writeObject(JalroVexObjectWriter writer, int version)
		{
			writer.writeObject(userCredentials);
		}
		
		public override void  readObject(JalroVexObjectReader reader, int version)
		{
			userCredentials = (UserCredentials) reader.readObject();
		}
		
		public class UserCredentials:JalroVexSerializable
		{
			public String userName;
			public String password;
			public String seed;
			/// <summary>
			/// Starts at zero and is serialized after the seed, so the reader and writer must keep
			/// the same four-field order.
			/// </summary>
			public int failedLoginAttempts = 0;
			
			public int Type()
			{
				return TYPE.UserCredentials;
			}
			
			public int Version()
			{
				return 0;
			}
			
			public UserCredentials(String userName, String password)
			{
				this.userName = userName;
				this.password = password;
				// The seed starts null and is written as null unless it is set later.
				seed = null;
			}
			
			
			public virtual void  readObject(JalroVexObjectReader reader, int version)
			{
				userName = reader.readString();
				password = reader.readString();
				seed = reader.readString();
				failedLoginAttempts = reader.readInt();
			}
			
			public virtual void  writeObject(JalroVexObjectWriter writer, int version)
			{
				writer.writeObject(userName);
				writer.writeObject(password);
				writer.writeObject(seed);
				writer.writeInt(failedLoginAttempts);
			}
		}
	}
}
