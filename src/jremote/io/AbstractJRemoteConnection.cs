/*
 * Defines the request/response exchange that concrete connections implement through send, receive
 * and close, and builds login and settings calls on top of it. Every call pairs one send with one
 * receive, so responses are matched to requests purely by order. Response contents are discarded
 * here; success means that no exception was raised.
 */
using System;
using System.Collections.Specialized;
using com.jalrovex.jremote.protocol;
using com.jalrovex.framework.io;

namespace com.jalrovex.jremote.io
{
	
	public abstract class AbstractJRemoteConnection
	{
		
		public abstract void send(JRemoteRequest request);
		public abstract com.jalrovex.framework.io.Response receive();
		public abstract void close();
		
		
		public virtual Response sendWaitForResponse(JRemoteRequest request)
		{
			send(request);
			return receive();
		}
		
		public virtual void  authenticate(System.String user, System.String password)
		{
            // The date/time exchange runs only after the authentication request succeeds; a
            // JRemoteException from either exchange is replaced by a JAuthenticationException with
            // a fixed message, which drops the server's message and code.
            try
            {
                sendWaitForResponse(new AuthenticationRequest(user, password));
                sendWaitForResponse(new DateTimeRequest());
            }
            catch (JRemoteException)
            {
                throw new JAuthenticationException("Authentication failed");
            }
		}
		
		public virtual void  authenticate(System.String user, System.String account, System.String password)
		{
            try
            {
                sendWaitForResponse(new AccountAuthenticationRequest(user, account, password));
            }
            catch (JRemoteException)
            {
                throw new JAuthenticationException("Account authentication failed");
            }
		}
		
		public void  setProperties(System.Collections.Specialized.NameValueCollection props)
		{
			// Unlike the authenticate methods, failures here reach the caller as the original
			// JRemoteException.
			sendWaitForResponse(new SetPropertiesRequest(props));
		}
	}
}
