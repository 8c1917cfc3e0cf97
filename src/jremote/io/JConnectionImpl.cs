/*
 * Wraps a remote connection in an InterceptorConnection tied to the console's input and output
 * streams, and exposes the remote operations over it. Each operation builds a protocol request,
 * sends it through sendWaitForResponse on the one shared connection, casts the reply to the
 * matching response type and returns a field from it. Files, statements, select lists and execute
 * results created here all receive that same connection. Success codes differ by call: open and
 * switchAccount treat status 1 as success, while subroutine and function calls treat 0 as success.
 */
using System;
using System.IO;

namespace com.jalrovex.jremote.io
{
	
	public class JConnectionImpl : JConnection
	{
		/// <summary>
		/// Both setters cast _connection to InterceptorConnection, which the two-argument
		/// constructor guarantees; the parameterless constructor leaves _connection null, so every
		/// member needs an instance built with a connection.
		/// </summary>
		public virtual System.IO.Stream OutputStream
		{
			set
			{
				((InterceptorConnection) _connection).OutputStream = value;
			}
			
		}
		public virtual System.IO.StreamWriter TerminalOutputWriter
		{
			set
			{
				((InterceptorConnection) _connection).TerminalOutputWriter = value;
			}
			
		}
		private AbstractJRemoteConnection _connection = null;
		
		public JConnectionImpl()
		{
		}
		
		public JConnectionImpl(AbstractJRemoteConnection connection):this(connection, true)
		{
		}
		
		/// <summary>
		/// When allowInput is false, the interceptor gets a null input stream instead of standard
		/// input.
		/// </summary>
		public JConnectionImpl(AbstractJRemoteConnection connection, bool allowInput)
		{
			// A connection that is already an interceptor is kept as is, and allowInput then has
			// no effect.
			if (connection is InterceptorConnection)
			{
				_connection = connection;
			}
			else
			{
				System.IO.Stream istream = null;
				if (allowInput)
				{
					istream = System.Console.OpenStandardInput();
				}
				_connection = new InterceptorConnection(connection, istream, System.Console.OpenStandardOutput());
			}
		}
		
		public virtual void  close()
		{
			_connection.close();
		}
		
		/// <summary>
		/// Any status other than 1 returns null rather than throwing, so callers must check the
		/// result before using it.
		/// </summary>
		public virtual JFile open(string fileName)
		{
			
			if (fileName == null) throw new JRemoteException("No file name supplied");
			
			com.jalrovex.jremote.protocol.OpenFileRequest request = new com.jalrovex.jremote.protocol.OpenFileRequest(fileName);
			JFile file = null;
			com.jalrovex.jremote.protocol.JediResponse response = (com.jalrovex.jremote.protocol.JediResponse) _connection.sendWaitForResponse(request);
			int status = response.Status;
			if (status == 1)
			{
				file = new JFileImpl(_connection, fileName);
			}
			return file;
		}
		
		/// <summary>
		/// A null parameter set is replaced by an empty one. The returned parameters come from the
		/// response, not from the object passed in.
		/// </summary>
		public virtual JSubroutineParameters call(string subroutineName, JSubroutineParameters parameters)
		{
			if (subroutineName == null) throw new JSubroutineNotFoundException("No subroutine supplied");
			
			if (parameters == null) parameters = new JSubroutineParameters();
			
			com.jalrovex.jremote.protocol.CallSubroutineRequest request = new com.jalrovex.jremote.protocol.CallSubroutineRequest(subroutineName, parameters);
			com.jalrovex.jremote.protocol.SubroutineResponse response = (com.jalrovex.jremote.protocol.SubroutineResponse) _connection.sendWaitForResponse(request);
			if (response.Status != 0) throw new JSubroutineNotFoundException("The subroutine " + subroutineName + " was not found in the configured environment");
			
			return response.Parameters;
		}
		
		public virtual JDynArray func(string subroutineName, JSubroutineParameters parameters)
		{
			if (subroutineName == null) throw new JSubroutineNotFoundException("No function supplied");
			
			if (parameters == null) parameters = new JSubroutineParameters();
			
			// The third argument marks the request as a function call rather than a subroutine
			// call.
			com.jalrovex.jremote.protocol.CallSubroutineRequest request = new com.jalrovex.jremote.protocol.CallSubroutineRequest(subroutineName, parameters, true);
			com.jalrovex.jremote.protocol.SubroutineResponse response = (com.jalrovex.jremote.protocol.SubroutineResponse) _connection.sendWaitForResponse(request);
			if (response.Status != 0) throw new JSubroutineNotFoundException("The function " + subroutineName + " was not found in the configured environment" + response.Status + "]");
			
			// The function result is the last returned parameter, at index Count - 1; with three
			// returned parameters, this reads get(2).
			return new JDynArray(response.Parameters.get(response.Parameters.Count - 1));
		}
		
		public virtual JExecuteResults execute(string command)
		{
			return executeCommand(command, null);
		}
		
		public virtual JExecuteResults execute(string command, JSelectList selectList)
		{
			// The cast only accepts select lists built by this library, such as those from
			// createSelectList; any other JSelectList implementation raises InvalidCastException.
			return executeCommand(command, (JSelectListImpl) selectList);
		}
		
		private JExecuteResults executeCommand(string command, JSelectListImpl selectList)
		{
			
			if (command == null)
			{
				throw new JRemoteException("No command supplied");
			}
			
			com.jalrovex.jremote.protocol.JRemoteRequest request;
			if (selectList != null)
			{
				request = new com.jalrovex.jremote.protocol.JExecuteRequest(command, selectList.Data);
			}
			else
			{
				request = new com.jalrovex.jremote.protocol.JExecuteRequest(command);
			}
			// The response is itself the results object. Its return list and cursor are then bound
			// to this connection so that later fetches go over the same channel.
			JExecuteResults executeResults = (JExecuteResults) _connection.sendWaitForResponse(request);
			
			((JSelectListImpl) executeResults.ReturnList).Connection = _connection;
			((JCursorImpl) executeResults.Cursor).Connection = _connection;
			return executeResults;
		}
		
		/// <summary>
		/// begin, commit and rollback ignore the response, so no status from it reaches the caller.
		/// </summary>
		public virtual void  begin()
		{
			com.jalrovex.jremote.protocol.JRemoteRequest request = new com.jalrovex.jremote.protocol.BeginTransactionRequest();
			_connection.sendWaitForResponse(request);
		}
		
		public virtual void  commit()
		{
			com.jalrovex.jremote.protocol.JRemoteRequest request = new com.jalrovex.jremote.protocol.CommitTransactionRequest();
			_connection.sendWaitForResponse(request);
		}
		
		public virtual void  rollback()
		{
			com.jalrovex.jremote.protocol.JRemoteRequest request = new com.jalrovex.jremote.protocol.RollbackTransactionRequest();
			_connection.sendWaitForResponse(request);
		}
		
		/// <summary>
		/// date and time each send their own DateTimeRequest, so reading both takes two round
		/// trips.
		/// </summary>
		public virtual int date()
		{
			com.jalrovex.jremote.protocol.DateTimeRequest request = new com.jalrovex.jremote.protocol.DateTimeRequest();
			com.jalrovex.jremote.protocol.DateTimeResponse response = (com.jalrovex.jremote.protocol.DateTimeResponse) _connection.sendWaitForResponse(request);
			return response.Date;
		}
		
		public virtual int time()
		{
			com.jalrovex.jremote.protocol.DateTimeRequest request = new com.jalrovex.jremote.protocol.DateTimeRequest();
			com.jalrovex.jremote.protocol.DateTimeResponse response = (com.jalrovex.jremote.protocol.DateTimeResponse) _connection.sendWaitForResponse(request);
			return response.Time;
		}
		
		public virtual JDynArray getCommon(string name)
		{
			
			com.jalrovex.jremote.protocol.ReadCommonRequest request = new com.jalrovex.jremote.protocol.ReadCommonRequest(name);
			com.jalrovex.jremote.protocol.ReadCommonResponse response = (com.jalrovex.jremote.protocol.ReadCommonResponse) _connection.sendWaitForResponse(request);
			return response.Value;
		}
		
		/// <summary>
		/// Null arguments are rejected before anything is sent. A status of 1 gives true, and any
		/// other status gives false rather than an exception.
		/// </summary>
		public virtual bool switchAccount(string user, string account, string password)
		{
			
			if (user == null) throw new JRemoteException("No user name supplied");
			if (account == null) throw new JRemoteException("No account name supplied");
			if (password == null) throw new JRemoteException("No password name supplied");
			
			com.jalrovex.jremote.protocol.SwitchAccountRequest request = new com.jalrovex.jremote.protocol.SwitchAccountRequest(user, account, password);
			com.jalrovex.jremote.protocol.SwitchAccountResponse response = (com.jalrovex.jremote.protocol.SwitchAccountResponse) _connection.sendWaitForResponse(request);
			int status = response.Status;
			if (status == 1)
			{
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// iconv and oconv send the same request type and differ only in the ICONV or OCONV
		/// constant.
		/// </summary>
		public virtual string iconv(string data, string conversion)
		{
			com.jalrovex.jremote.protocol.ConvRequest request = new com.jalrovex.jremote.protocol.ConvRequest(com.jalrovex.jremote.protocol.ConvRequest.ICONV, data, conversion);
			com.jalrovex.jremote.protocol.ConvResponse response = (com.jalrovex.jremote.protocol.ConvResponse) _connection.sendWaitForResponse(request);
			return response.Result;
		}
		
		public JStatement createStatement()
		{
			return new JStatementImpl(_connection);
		}
		
		/// <summary>
		/// The given keys become a single block numbered from position 1, bound to this connection.
		/// </summary>
		public virtual JSelectList createSelectList(JDynArray jd)
		{
			return new JSelectListImpl(_connection, jd);
		}
		
		public virtual string oconv(string data, string conversion)
		{
			com.jalrovex.jremote.protocol.ConvRequest request = new com.jalrovex.jremote.protocol.ConvRequest(com.jalrovex.jremote.protocol.ConvRequest.OCONV, data, conversion);
			com.jalrovex.jremote.protocol.ConvResponse response = (com.jalrovex.jremote.protocol.ConvResponse) _connection.sendWaitForResponse(request);
			return response.Result;
		}
		
		public string monitoring(string command)
		{
			com.jalrovex.jremote.protocol.MonitoringRequest request = new com.jalrovex.jremote.protocol.MonitoringRequest(command);
			com.jalrovex.jremote.protocol.MonitoringResponse response = (com.jalrovex.jremote.protocol.MonitoringResponse) _connection.sendWaitForResponse(request);
			return response.Response;
		}
		
		
		/// <summary>
		/// Transaction timeouts are not handled: the getter always returns 0 and the setter always
		/// returns false, and neither contacts the remote side.
		/// </summary>
		public virtual int getTransactionTimeout()
		{
			return 0;
		}
		
		
		public virtual bool setTransactionTimeout(int timeout)
		{
			return false;
		}
		

		/// <summary>
		/// Neither serialization hook stores or restores any state; each only writes a line to the
		/// console.
		/// </summary>
		private void writeObject(System.IO.BinaryWriter ostream)
		{
			System.Console.Out.WriteLine("readObject (Serialized)");
		}
		
		private void readObject(System.IO.BinaryReader istream)
		{
			System.Console.Out.WriteLine("readObject (Deserialized)");
		}
	}

}
