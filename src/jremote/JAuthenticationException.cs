/*
 * Signals a failed login or account check on a jRemote connection.
 */
using System;
namespace com.jalrovex.jremote
{
    [Serializable]
	public class JAuthenticationException : JRemoteException
	{
		public JAuthenticationException() 
		{
		}

		public JAuthenticationException(String reason): base(reason) {}
	}
}
