/*
 * Holds an SQL error as three strings: class, subclass and message. They are filled only by
 * readObject and exposed through getters. ErrorResponse reads the first two to decide its status.
 */
using System;


namespace com.jalrovex.framework.io
{
	
	public class SQLErrorResponse : Response
	{
		private System.String SQLClass;
		private System.String SQLSubClass;
		private System.String message;
		
		virtual public System.String Message()
		{
			return message;
		}
		
		public override int Type()
		{
			return TYPE.SQLError;
		}

		public override int Version()
		{
			return 0;
		}
		public virtual System.String getSQLClass()
		{
			return SQLClass;
		}
		
		public virtual System.String getSQLSubClass()
		{
			return SQLSubClass;
		}

        public override void writeObject(JalroVexObjectWriter writer, int version)
        {
        }
        public override void readObject(JalroVexObjectReader reader, int version)
        {
            // The three strings are read in stream order: class, subclass, then message.
            // Reordering these reads would put each value into the wrong field.
            this.SQLClass = reader.readString();
            this.SQLSubClass = reader.readString();
            this.message = reader.readString();
        }
	}
}
