/*
 * Server reply holding a date and a time as two integers, read and written in that order and
 * exposed through read-only properties.
 */
using System;
using com.jalrovex.framework.io;

namespace com.jalrovex.jremote.protocol {
	public class DateTimeResponse : JRemoteResponse {
		virtual public int Date
		{
			get
			{
				return date;
			}
		}
		virtual public int Time
		{
			get
			{
				return time;
			}
		}
		private int date;
		private int time;
		
		public override int Type()
		{
			return TYPE.DateTimeResponse;
		}
		
		public DateTimeResponse():base() {}
		
		public override void writeObject(JalroVexObjectWriter writer, int version)
		{
			writer.writeInt(date);
			writer.writeInt(time);
            
		}
		
		/// <summary>
		/// The fields are filled only here, so a new instance reports zero for both.
		/// </summary>
		public override void readObject(JalroVexObjectReader reader, int version)
		{
			date = reader.readInt();
			time = reader.readInt();
		}
	}
}
