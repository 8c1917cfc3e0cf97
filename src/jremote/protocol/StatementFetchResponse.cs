using System;
using com.jalrovex.framework.io;

namespace com.jalrovex.jremote.protocol
{
	
	/// <summary>
	/// Carries one batch of rows from a statement fetch. readObject reads a status int and then the
	/// rows. JResultSetImpl copies each entry of getRows into its cache, and an empty batch makes
	/// next() return false.
	/// </summary>
	public class StatementFetchResponse:JRemoteResponse
	{
		private int status;
		private JSubroutineParameters _rows;
		
		
		public int getStatus()
		{
			return status;
		}
		
		public JSubroutineParameters getRows()
		{
			return _rows;
		}
		
		public override int Type()
		{
			return TYPE.StatementFetchResponse;
		}
		
		public override void  writeObject(JalroVexObjectWriter writer, int version)
		{
			writer.writeInt(status);
			writer.writeObject(_rows);
		}
		
		public override void  readObject(JalroVexObjectReader reader, int version)
		{
			// The status comes before the rows, matching the order writeObject uses.
			status = reader.readInt();
			_rows = (JSubroutineParameters) reader.readObject();
		}
	}
}
