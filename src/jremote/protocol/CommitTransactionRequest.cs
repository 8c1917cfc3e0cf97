/*
 * Tells the server to commit the current transaction. It carries no fields; it is identified only
 * by its type code and version 0.
 */
using System;
using com.jalrovex.framework.io;

namespace com.jalrovex.jremote.protocol
{
	
	/// <summary> Tells server to commit current transaction.</summary>
	public class CommitTransactionRequest:JRemoteRequest
	{
		
		public override int Type()
		{
			return TYPE.CommitTransactionRequest;
		}
		
		public override int Version()
		{
			return 0;
		}
		
		/// <summary>
		/// Reading and writing do nothing, because the request has no body.
		/// </summary>
		public override void  readObject(JalroVexObjectReader reader, int version)
		{
		}

		public override void writeObject(JalroVexObjectWriter writer, int version)
		{
		}

	}
}
