/*
 * Exception for jRemote failures, optionally carrying a numeric error code. Error is -1 unless a
 * code is passed in or taken from an ErrorResponse's Status.
 */
using System;
using com.jalrovex.framework.io;
namespace com.jalrovex.jremote
{
	public class JRemoteException : System.Exception
	{
		virtual public int Error
		{
			get
			{
				return _error;
			}
		}

		private int _error = - 1;


		public JRemoteException():base()
		{
		}

		public JRemoteException(System.String msg):base(msg)
		{
		}
		
		public JRemoteException(System.String msg, int error):base(msg)
		{
			_error = error;
		}

		public JRemoteException(ErrorResponse response):base(response.Message())
		{
			_error = response.Status();
		}
	}
}
