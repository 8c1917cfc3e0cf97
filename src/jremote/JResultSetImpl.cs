using com.jalrovex.jremote;
using com.jalrovex.jremote.protocol;
using com.jalrovex.jremote.io;

namespace com.jalrovex.jremote
{
	/// <summary>
	/// Walks query rows, fetching _fetchSize rows per server round trip and handing them out one at
	/// a time.
	/// </summary>
	public class JResultSetImpl : JResultSet
	{

		private int _statementId;
		private int _fetchSize;
		private int _maxRows;
		
		private int _rowNumber;
		
		private JDynArray[] _cachedRows;
		
		private JDynArray _currentRow;
		
		private int _cachedRowsIndex;
		private AbstractJRemoteConnection _connection = null;
		
		public JResultSetImpl(AbstractJRemoteConnection connection, int statementId, int fetchSize)
		{
			_connection = connection;
			_statementId = statementId;
			_fetchSize = fetchSize;
		}
		
		/// <summary> Returns the current row as JDynArray.
		/// 
		/// </summary>
		/// <returns>The current row as JDynArray.
		/// </returns>
		public JDynArray getRow()
		{
			return _currentRow;
		}
		
		
		
		
		/// <summary> Position ResultSet pointer to another row. If the new row is out of fetchSize 
		/// range will request another block of rows to the server.
		/// 
		/// </summary>
		/// <returns>True if eof is not reached.
		/// </returns>
		public bool next()
		{
			// A _maxRows of 0 means no row limit.
			if (_maxRows != 0)
			{
				// Post-increment: with _maxRows 3, calls see 0, 1 and 2 and go on. The fourth sees
				// 3 and returns false.
				if (_rowNumber++ >= _maxRows)
					return false;
			}
			
			
			
			// Refetch when nothing is cached or the block is used up. With a fetch size of 10, the
			// 11th call fetches again.
			if (_cachedRows == null || _cachedRowsIndex >= _cachedRows.Length)
			{
				//get rows from the server
				
				_cachedRows = fetchRows();
				_cachedRowsIndex = 0;
			}
			
			// An empty block means end of data. _currentRow keeps the last row.
			if (_cachedRows.Length > 0)
			{
				this._currentRow = _cachedRows[_cachedRowsIndex++];
			}
			else
			{
				return false;
			}
			
			return true;
		}
		
		private JDynArray[] fetchRows()
		{
			JRemoteRequest request = new StatementFetchRequest(_statementId, _fetchSize);
			StatementFetchResponse response = (StatementFetchResponse) _connection.sendWaitForResponse(request);
			
			JSubroutineParameters respParams = response.getRows();
			
			JDynArray[] rows = new JDynArray[respParams.Count];
			
			for (int i = 0; i < rows.Length; i++)
			{
				rows[i] = respParams.get(i);
			}
			
			return rows;
		}
	}
}
