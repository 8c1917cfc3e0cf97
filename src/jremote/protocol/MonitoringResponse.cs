/*
 * Receive-only reply carrying a single string, which readObject reads and the Response property
 * exposes.
 */
using System;
using com.jalrovex.framework.io;

namespace com.jalrovex.jremote.protocol {
	public class MonitoringResponse:JRemoteResponse {
		virtual public String Response
		{
			get
			{
				return response;
			}
			
		}
		private String response;

        public MonitoringResponse() : base() {}
		
		public override int Type()
		{
			return TYPE.MonitoringResponse;
		}
		
		/// <summary>
		/// Serializing this response is not supported, and every call throws an IOException.
		/// </summary>
		public override void  writeObject(JalroVexObjectWriter writer, int version)
		{
			throw new System.IO.IOException("This method should not be called really.");
		}
		
		public override void  readObject(JalroVexObjectReader reader, int version)
		{
			response = reader.readString();
		}
	}
}
