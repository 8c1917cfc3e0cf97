/*
 * Asks the server either to check or to release the lock on one record, given by file name and
 * record key. The constructor stores lockRequest as given, without comparing it against CHECK_LOCK
 * or RELEASE_LOCK.
 */
using System;
using com.jalrovex.framework.io;

namespace com.jalrovex.jremote.protocol
{
	
	public class ReleaseRecordLockRequest:JRemoteRequest
	{
		public const int CHECK_LOCK = 1;
		public const int RELEASE_LOCK = 2;
		private int lockRequest;
		private String fileName;
		private String recordKey;
		
		public override int Type()
		{
			return TYPE.ReleaseRecordLockRequest;
		}
		
		public override int Version()
		{
			return 0;
		}
		public ReleaseRecordLockRequest(String fileName, String recordKey, int lockRequest)
		{
			this.lockRequest = lockRequest;
			this.fileName = fileName;
			this.recordKey = recordKey;
		}
		
		public override void  writeObject(JalroVexObjectWriter writer, int version)
		{
			// The wire order is the lock operation as an int, then the file name, then the record
			// key. The server must read them in this order.
			writer.writeInt(lockRequest);
			writer.writeObject(fileName);
			writer.writeObject(recordKey);
		}

		/// <summary>
		/// Nothing is read back; this request is only sent.
		/// </summary>
		public override void  readObject(JalroVexObjectReader reader, int version)
		{
		}
	}
}
