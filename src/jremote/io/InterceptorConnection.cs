using System;
using com.jalrovex.jremote.protocol;
using com.jalrovex.framework.io;
using com.jalrovex.jremote.io;

namespace com.jalrovex.jremote.io
{
	
	/// <summary> Interceptor for InputOutputResponses and InputOutputRequests from the subroutine
	/// that has been called. Prints output to user console (through a Writer) and 
	/// requests input from user console (through an InputStream) if needed. For subroutine
	/// called in a Interframework.API instead, you should implement the respective methods in
	/// it and read the I/O from the Request and Response packets.
	/// 
	/// </summary>
	public class InterceptorConnection:AbstractJRemoteConnection
	{

        /// <summary>Sets the OutputStream.</summary>
		public virtual System.IO.Stream OutputStream
		{
			// A null stream leaves the current writer in place. Output is encoded as UTF-8.
			set
			{
				try
				{
					if (value != null)
					{
						_writer = new System.IO.StreamWriter(value, global::System.Text.Encoding.UTF8);
					}
				}
				catch (System.IO.IOException)
				{
				}
			}
	
		}
        /// <summary>Sets the TerminalOutputWriter object.</summary>
		public virtual System.IO.StreamWriter TerminalOutputWriter
		{
			set
			{
				this._writer = value;
			}
			
		}

        /// <summary>Sets the InputStream.</summary>
        public virtual System.IO.Stream InputStream
        {
            set
            {
                this._inputStream = value;
                this._reader = null;
            }
        }
        private AbstractJRemoteConnection _connection = null;
        private System.IO.Stream _inputStream = null;
        // One reader for the stream, so that what it buffers past a line is kept for the next.
        private System.IO.StreamReader _reader = null;
        private System.IO.StreamWriter _writer = null;
		
		public InterceptorConnection(AbstractJRemoteConnection connection, System.IO.Stream istream, System.IO.Stream ostream)
		{
			this._connection = connection;
			this._inputStream = istream;
			// Going through the setter wraps the stream in the UTF-8 writer.
			this.OutputStream = ostream;
		}

		public InterceptorConnection()
		{
		}
	
        public override void close()
        {
            this._connection.close();
        }
        public override void send(JRemoteRequest request)
        {
            this._connection.send(request);
        }

		/// <summary>
		/// Keeps reading until a response that is not terminal I/O arrives and returns it. I/O
		/// responses are handled here and never reach the caller.
		/// </summary>
		public override Response receive()
		{
			Response response = null;
			bool isIO = false;
			
			while (!isIO)
			{
				isIO = true;
				response = _connection.receive();
				
				if (response is InputOutputResponse)
				{
					isIO = false;
					
					InputOutputResponse ior = (InputOutputResponse) response;
					int command = ior.Command;
					
					// Command 2 carries output and command 1 asks for input. Any other command is
					// consumed without action.
					if (command == 2)
					{
						// With no writer configured, output is dropped.
						if (_writer != null)
						{
							try
							{
								_writer.Write(System.Text.Encoding.UTF8.GetString(ior.Output().getBytes()));
								_writer.Flush();
							}
							catch (System.IO.IOException)
							{
								throw new JRemoteException();
							}
						}
					}
					else if (command == 1)
					{
						if (_inputStream == null)
						{
							throw new JRemoteException("Connection not configured to handle input");
						}
						try
						{
                            if (_reader == null) _reader = new System.IO.StreamReader(_inputStream, System.Text.Encoding.UTF8);
							// ReadLine returns null at the end of input, and that value is passed
							// on as is.
							String dataIn = _reader.ReadLine();
							// The reply goes straight to the wrapped connection. The loop then
							// waits for the server's next response.
							send(new RemoteInputRequest(dataIn));
						}
						catch (System.IO.IOException)
						{
						}
					}
				}
			}
			return response;
		}
	}
}
