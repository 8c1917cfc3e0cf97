using System;

namespace com.jalrovex.jremote
{
	/// <summary>
	/// An exception thrown whenever a read with lock issued by the J-Remote client is already locked by a different process.
	/// </summary>
	[Serializable]
	public class JRecordLockedException : JRemoteException
	{
		/// <summary>
		/// The only constructor, so the exception carries no message and no record key.
		/// </summary>
		public JRecordLockedException() { }
	}
}
