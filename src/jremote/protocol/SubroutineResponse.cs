/*
 * Reply to a subroutine call, made of a status integer followed by a serialized
 * JSubroutineParameters list, both exposed as read-only properties.
 */
using System;
using com.jalrovex.framework.io;

namespace com.jalrovex.jremote.protocol {
	public class SubroutineResponse:JRemoteResponse {
		public virtual int Status
		{
			get
			{
				return status;
			}
			
		}
		public virtual JSubroutineParameters Parameters
		{
			get
			{
				return parameters;
			}
			
		}
		private int status;
		private JSubroutineParameters parameters;
		
		public override int Type()
		{
			return TYPE.SubroutineResponse;
		}
		
		public override void  writeObject(JalroVexObjectWriter writer, int version)
		{
			writer.writeInt(status);
			writer.writeObject(parameters);
		}
		
		public override void  readObject(JalroVexObjectReader reader, int version)
		{
			status = reader.readInt();
			// The cast throws if the next object is not a JSubroutineParameters, and a null read
			// leaves Parameters null.
			parameters = (JSubroutineParameters) reader.readObject();
		}
	}
}
