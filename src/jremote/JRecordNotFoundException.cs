using System;
using com.jalrovex.jremote;

namespace com.jalrovex.jremote
{
	
	/// <summary>This exception usually means that a READ or READU failed.
	/// Indicates that a record was remotely accessed, through
	/// JalroVex JRemote, but doesn't exist.</summary>
	[Serializable]
	public class JRecordNotFoundException:JRemoteException
	{
        /// <summary>Creates a new JRecordNotFoundException object.</summary>
		public JRecordNotFoundException()
			: base()
		{
		}
	}
}
