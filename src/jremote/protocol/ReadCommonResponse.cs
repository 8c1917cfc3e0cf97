/*
 * Carries the value of a common variable. readObject reads one object from the stream and rebuilds
 * a fresh JDynArray from its bytes, which Value then returns.
 */
using System;
using com.jalrovex.framework.io;

namespace com.jalrovex.jremote.protocol
{
	
	public class ReadCommonResponse:JRemoteResponse
	{
		private JDynArray _value = null;
		
		public ReadCommonResponse()
		{
		}
		
        public override void  readObject(JalroVexObjectReader reader, int version)
        {
            byte[] data = null;

            // The object read may be null. In that case data stays null and the JDynArray
            // constructor receives null.
            Object obj = reader.readObject();

            if (obj != null)
            {
                data = ((JDynArray)obj).getBytes();
            }

            // Value is never the object that was read. It is a new JDynArray built from a copy
            // taken through getBytes, and it stays null until this runs.
            _value = new JDynArray(data);
        }

        public override void writeObject(JalroVexObjectWriter writer, int version)
		{
		}
		
		public override int Type()
		{
			return TYPE.ReadCommonResponse;
		}
		
        /// <summary>Gets the common variable value as a JDynArray.</summary>
		public virtual JDynArray Value
		{
			get
			{
				return _value;
			}
			
		}
	}
}
