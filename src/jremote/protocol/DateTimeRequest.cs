/*
 * Asks the server for its date and time and carries no fields, so writing emits only the type and
 * version header. This class only sends the request and does not decode it.
 */
using System;
namespace com.jalrovex.jremote.protocol
{
	
	public class DateTimeRequest:JRemoteRequest
	{
		override public int Type()
		{
			return com.jalrovex.framework.io.TYPE.DateTimeRequest;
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
