using System;
using com.jalrovex.framework.io;

namespace com.jalrovex.jremote.protocol
{
	
	/// <summary>
	/// Asks the server to delete one record, named by file name and record key. Type code 203.
	/// </summary>
	public class DeleteRecordRequest:JRemoteRequest
	{
		private string fileName;
		private string recordKey;
		
		public override int Type()
		{
			return TYPE.DeleteRecordRequest;
		}
		
		public override int Version()
		{
			return 0;
		}

        /// <summary>Instantiates a new <see cref="com.jalrovex.jremote.protocol.DeleteRecordRequest" /> instance.</summary>
		/// <param name="fileName">The file name.</param>
		/// <param name="recordKey">The record ID.</param>
		public DeleteRecordRequest(String fileName, String recordKey)
		{
			this.fileName = fileName;
			this.recordKey = recordKey;
		}


        /// <summary>Write this object to the given writer.</summary>
		/// <param name="writer">The writer object.</param>
		/// <param name="version">The version.</param>
		public override void  writeObject(JalroVexObjectWriter writer, int version)
		{
			// The file name goes before the key. readObject reads in the same order, so the two
			// methods must change together.
			writer.writeObject(fileName);
			writer.writeObject(recordKey);
		}

        /// <summary>Read this object from the given reader.</summary>
		/// <param name="reader">The reader object.</param>
		/// <param name="version">The version.</param>
		public override void  readObject(JalroVexObjectReader reader, int version)
		{
			fileName = (String) reader.readObject();
			recordKey = (String) reader.readObject();
		}
	}
}
