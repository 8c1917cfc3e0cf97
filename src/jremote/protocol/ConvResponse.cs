/*
 * Carries the result of a conversion request back from the server. readObject reads a single
 * string into Result, and writeObject writes nothing.
 */
using System;
using com.jalrovex.framework.io;

namespace com.jalrovex.jremote.protocol
{
	
	public class ConvResponse : JRemoteResponse
	{
		public override int Type()
		{
			return TYPE.ConvResponse;
		}

		private string _result;
		
		/// <summary>Gets the conversion result.</summary>
		public virtual String Result
		{
			get
			{
				return _result;
			}
			
		}
		
		public ConvResponse()
		{
		}

		public override void writeObject(JalroVexObjectWriter writer, int version)
		{
		}

		public override void readObject(JalroVexObjectReader reader, int version)
		{
			// Result stays null until this read has run.
			_result = reader.readString();
		}


	}
}
