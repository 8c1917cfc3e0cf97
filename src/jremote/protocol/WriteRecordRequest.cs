using System;
using com.jalrovex.framework.io;

namespace com.jalrovex.jremote.protocol
{
	/// <summary>
	/// Writes one record. Type code 202. Mode 1 writes, 2 writes and keeps the lock waiting for
	/// another's, 3 writes and keeps the lock without waiting.
	/// </summary>
	public class WriteRecordRequest : JRemoteRequest
	{
		private int writeMode;
		private string fileName;
		private string recordKey;
		private JDynArray record;

		public override int Type()
		{
			return TYPE.WriteRecordRequest;
		}

		public override int Version()
		{
			return 0;
		}

		public WriteRecordRequest(int writeMode, string fileName, string recordKey, JDynArray record)
		{
			this.writeMode = writeMode;
			this.fileName = fileName;
			this.recordKey = recordKey;
			this.record = record;
		}

		public override void writeObject(JalroVexObjectWriter writer, int version)
		{
			// The same fields as ReadRecordRequest, then the record.
			writer.writeInt(writeMode);
			writer.writeObject(fileName);
			writer.writeObject(recordKey);
			writer.writeObject(record);
		}

		public override void readObject(JalroVexObjectReader reader, int version)
		{
		}
	}
}
