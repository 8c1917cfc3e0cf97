/*
 * Asks the server for the next batch of rows from an open statement. JResultSetImpl.fetchRows
 * builds one from its statement id and fetch size each time its cached batch runs out. The fields
 * stay -1 when the parameterless constructor is used.
 */
using System;
using com.jalrovex.framework.io;

namespace com.jalrovex.jremote.protocol
{
	
	public class StatementFetchRequest:JRemoteRequest
	{
		
		public int getStatementId()
		{
			return _statementId;
		}
		
		public int getNumberOfRowsToFetch()
		{
			return _rowsToFetch;
		}
		
		private int _statementId = - 1;
		private int _rowsToFetch = - 1;
		
		public StatementFetchRequest()
		{
		}
		
		public StatementFetchRequest(int statementId, int rowsToFetch)
		{
			_statementId = statementId;
			_rowsToFetch = rowsToFetch;
		}
		
		public override void  writeObject(JalroVexObjectWriter writer, int version)
		{
			// The statement id is written before the row count. Swapping them would make the
			// server read the count as the id.
			writer.writeInt(_statementId);
			writer.writeInt(_rowsToFetch);
		}
		
		public override void  readObject(JalroVexObjectReader reader, int version)
		{
		}
		
		public override int Type()
		{
			return TYPE.StatementFetchRequest;
		}
		
		public override int Version()
		{
			return 0;
		}
	}
}
