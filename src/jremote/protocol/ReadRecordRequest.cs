/*
 * Request of type ReadRecordRequest, version 0, naming a file, a record key and a read mode.
 */
using System;
using com.jalrovex.framework.io;

namespace com.jalrovex.jremote.protocol
{

	public class ReadRecordRequest : JRemoteRequest
	{

		/// <summary>
		/// These are the three mode values 1, 2 and 3; readMode is stored as given, without
		/// checking that it is one of them.
		/// </summary>
		public const int MODE_READ = 1;

		public const int MODE_READU = 2;

		public const int MODE_READU_NONBLOCK = 3;

		private int readMode;

		private string fileName;

		private string recordKey;

		/// <summary>
		/// {@inheritDoc}
		/// </summary>
		public override int Type()
		{
			return TYPE.ReadRecordRequest;
		}

		/// <summary>
		/// {@inheritDoc}
		/// </summary>
		public override int Version()
		{
			return 0;
		}

		public ReadRecordRequest(int readMode, string fileName, string recordKey)
		{
			this.readMode = readMode;
			this.fileName = fileName;
			this.recordKey = recordKey;
		}

		/// <summary>
		/// {@inheritDoc}
		/// </summary>
		public override void writeObject(JalroVexObjectWriter writer, int version)
		{
			// Field order is mode, file name, key; readObject reads in the same order, so the two
			// must change together.
			writer.writeInt(readMode);
			writer.writeObject(fileName);
			writer.writeObject(recordKey);
		}

		/// <summary>
		/// {@inheritDoc}
		/// </summary>
		public override void readObject(JalroVexObjectReader reader, int version)
		{
			readMode = reader.readInt();
			fileName = (string)reader.readObject();
			recordKey = (string)reader.readObject();
		}
	}

}
