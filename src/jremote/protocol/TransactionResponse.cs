/*
 * Reply to a transaction request that has no fields in either direction. The client reader maps
 * TYPE.TransactionResponse to this class, so its arrival alone signals the outcome.
 */
using System;
namespace com.jalrovex.jremote.protocol
{
	
	public class TransactionResponse:JRemoteResponse
	{
		override public int Type()
		{
			return com.jalrovex.framework.io.TYPE.TransactionResponse;
		}

		override public int Version()
		{
			return 0;
		}

		
		public override void  writeObject(com.jalrovex.framework.io.JalroVexObjectWriter writer, int version)
		{
		}

		
		public override void  readObject(com.jalrovex.framework.io.JalroVexObjectReader reader, int version)
		{
		}
	}
}
