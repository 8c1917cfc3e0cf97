/*
 * Holds a server error and turns it into a simple status. readObject fills the wrapped
 * SQLErrorResponse from the stream, and the accessors read it from there. So readObject must run
 * before SQLError, Message or Status are called.
 */
using System;

namespace com.jalrovex.framework.io
{
	
	public class ErrorResponse : Response
	{
		private SQLErrorResponse err;
		
		/// <summary>Gets a <see cref="com.jalrovex.framework.io.SQLErrorResponse" /> object.</summary>
        virtual public SQLErrorResponse SQLError()
		{
			return err;
		}
		
		/// <summary> Gets the error message.
		/// 
		/// </summary>
		/// <returns>The error message.
		/// </returns>
        virtual public System.String Message()
		{
			return err.Message();
		}
		/// <summary>Gets the response status.</summary>
        virtual public int Status()
		{
			// Both fields are strings, so == compares their text. Only class "00" with subclass
			// "000" counts as success (0). Any other pair gives -1.
			if ("00" == err.getSQLClass() && "000" == err.getSQLSubClass())
				return 0;
			
			return -1;
		}

        public override int Type()
        {
            return TYPE.Error;
        }
        public override int Version()
        {
            return 0;
        }
		
        /// <summary>
        /// Writes nothing; this response is only ever read from the stream.
        /// </summary>
        public override void writeObject(JalroVexObjectWriter writer, int version)
        {
        }
        public override void readObject(JalroVexObjectReader reader, int version)
        {
            // The next object in the stream must be an SQLErrorResponse, or the cast throws
            // InvalidCastException.
            err = (SQLErrorResponse) reader.readObject();
        }
    }
}
