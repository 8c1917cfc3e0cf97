/*
 * Asks whether a record key exists in a named file. Fields are written and read in a fixed order:
 * file name, then key. A null field is sent as the Null type and read back as null. Any value that
 * is not a string fails the cast on read.
 */
using System;
using com.jalrovex.framework.io;
namespace com.jalrovex.jremote.protocol
{
	
	public class ExistsRecordRequest : JRemoteRequest
	{
		private System.String recordKey;
		private System.String fileName;

		override public int Type()
		{
			return TYPE.ExistsRecordRequest;
		}

		override public int Version()
		{
			return 0;
		}
		
		public ExistsRecordRequest(System.String fileName, System.String recordKey)
		{
			this.fileName = fileName;
			this.recordKey = recordKey;
		}

		
		public override void  writeObject(JalroVexObjectWriter writer, int version)
		{
			writer.writeObject(fileName);
			writer.writeObject(recordKey);
		}

		
		public override void  readObject(JalroVexObjectReader reader, int version)
		{
			fileName = (System.String) reader.readObject();
			recordKey = (System.String) reader.readObject();
		}
	}
}
