/*
 * Asks the server to start a transaction. It carries no data; only its type code and version 0
 * identify it.
 */
using System;
using com.jalrovex.framework.io;

namespace com.jalrovex.jremote.protocol
{
	
	/// <summary>
	/// Request to start a transaction.
	/// </summary>
	public class BeginTransactionRequest : JRemoteRequest
	{
		public override int Type()
		{
			return TYPE.BeginTransactionRequest;
		}
		public override int Version()
		{
			return 0;
		}

		/// <summary>
		/// Both serialization methods are empty, so the request has no body to write or read.
		/// </summary>
		public override void readObject(JalroVexObjectReader reader, int version)
		{
		}

		public override void writeObject(JalroVexObjectWriter writer, int version)
		{
		}

	}
}
