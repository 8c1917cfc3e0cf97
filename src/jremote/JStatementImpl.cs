/*
 * Runs queries over a remote connection. Each execute overload wraps a single query or a JDynArray
 * of queries, plus the data of an optional select list, in a StatementExecuteQueryRequest. It then
 * hands that request to executeHelper, which waits for the reply and builds a result set from its
 * status. The fetch size set beforehand is passed on to that result set.
 */
using System;
using com.jalrovex.jremote.protocol;
using com.jalrovex.jremote.io;

namespace com.jalrovex.jremote
{
	
	public class JStatementImpl : JStatement
	{
		private const int DEFAULT_FETCH_SIZE = 100;
		
		private AbstractJRemoteConnection _connection = null;
		private int _fetchSize = DEFAULT_FETCH_SIZE;
		
		public JStatementImpl(AbstractJRemoteConnection connection)
		{
			_connection = connection;
		}
		
		/// <summary>
		/// Affects only result sets created by later execute calls, and the value is not checked.
		/// </summary>
		public void setFetchSize(int rows)
		{
			_fetchSize = rows;
		}
		
		public virtual JResultSet execute(String query)
		{
			return executeHelper(new StatementExecuteQueryRequest(query, null));
		}
		
		public virtual JResultSet execute(JDynArray queries)
		{
			return executeHelper(new StatementExecuteQueryRequest(queries, null));
		}
		
		public virtual JResultSet execute(String query, JSelectList selectList)
		{
			return executeHelper(new StatementExecuteQueryRequest(query, ((JSelectListImpl) selectList).Data));
		}
		
		public virtual JResultSet execute(JDynArray queries, JSelectList selectList)
		{
			return executeHelper(new StatementExecuteQueryRequest(queries, ((JSelectListImpl) selectList).Data));
		}
		
		private JResultSet executeHelper(StatementExecuteQueryRequest request)
		{
			JediResponse response = (JediResponse) _connection.sendWaitForResponse(request);
			
			int status = response.Status;
			
			return new JResultSetImpl(_connection, status, _fetchSize);
		}
	}
}
