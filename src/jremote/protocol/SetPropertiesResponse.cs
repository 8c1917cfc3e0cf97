/*
 * Acknowledges a set-properties request. Its type is the literal 311, not a TYPE constant.
 */
using System;
using System.IO;
using com.jalrovex.framework.io;

namespace com.jalrovex.jremote.protocol
{
	public class SetPropertiesResponse:JRemoteResponse
	{
		public override int Type()
		{
			return 311;
		}


        public SetPropertiesResponse()
        {
        }

		public override void writeObject(JalroVexObjectWriter writer, int version)
		{
			// Writing is not supported; any call throws IOException.
			throw new IOException("This method should not be called really.");
		}

		public override void readObject(JalroVexObjectReader reader, int version)
		{
			// The int is read only to move past it in the stream, and its value is discarded.
			reader.readInt();
		}
	}
}
