/*
 * Asks the server to roll back the current transaction and carries no fields beyond its type and
 * version. This class only sends the request and does not decode it.
 */
using System;
namespace com.jalrovex.jremote.protocol
{
	
	public class RollbackTransactionRequest:JRemoteRequest
	{
		override public int Type()
		{
			return com.jalrovex.framework.io.TYPE.RollbackTransactionRequest;
		}
		
		override public int Version()
		{
			return 0;
		}
		

		
		public override void  readObject(com.jalrovex.framework.io.JalroVexObjectReader reader, int version)
		{
			throw new System.Exception("The method or operation is not implemented.");
		}

		
		public override void  writeObject(com.jalrovex.framework.io.JalroVexObjectWriter writer, int version)
		{
		}
	}
}
