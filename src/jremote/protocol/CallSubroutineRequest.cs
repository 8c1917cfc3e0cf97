using System;
using com.jalrovex.framework.io;

namespace com.jalrovex.jremote.protocol
{
	
	/// <summary>
	/// Calls a named server subroutine with its parameters. Type code 209.
	/// </summary>
	public class CallSubroutineRequest:JRemoteRequest
	{
        /// <summary>Gets or sets the parameters, a <see cref="com.jalrovex.jremote.protocol.JSubroutineParameters" /> object.</summary>
		public virtual JSubroutineParameters Parameters
		{
			set
			{
				this.parameters = value;
			}
			
			get
			{
				return parameters;
			}
			
		}

        /// <summary>Gets or sets the name of the subroutine to be called.</summary>
		public virtual string SubroutineName
		{
			set
			{
				this.subroutineName = value;
			}
			
			get
			{
				return subroutineName;
			}
			
		}

        /// <summary>Specifies whether the subroutine should be executed as a function or not.</summary>
		public virtual int run_as_function
		{
			set
			{
				this._is_function = value;
			}
			
			get
			{
				return _is_function;
			}

		}
		private string subroutineName;
		private JSubroutineParameters parameters;

		private int _is_function;
		
		public override int Type()
		{
			return TYPE.RemoteSubroutineRequest;
		}
		
		public override int Version()
		{
			return 0;
		}
		
        /// <summary>Instantiates a <see cref="com.jalrovex.jremote.protocol.CallSubroutineRequest" /> object.</summary>
		/// <param name="subroutineName">The name of the subroutine to be called.</param>
		/// <param name="parameters">Parameters as a <see cref="com.jalrovex.jremote.protocol.JSubroutineParameters" /> object.</param>
		public CallSubroutineRequest(String subroutineName, JSubroutineParameters parameters)
		{
			this.subroutineName = subroutineName;
			this.parameters = parameters;
			// 0 marks a plain subroutine call.
			this._is_function = 0;
		}

        /// <summary>Instantiates a <see cref="com.jalrovex.jremote.protocol.CallSubroutineRequest" /> object.</summary>
		/// <param name="subroutineName">The name of the subroutine to be called.</param>
		/// <param name="parameters">Parameters as a <see cref="com.jalrovex.jremote.protocol.JSubroutineParameters" /> object.</param>
		/// <param name="is_function">Specifies whether the subroutine should be executed as a function or not.</param>
		public CallSubroutineRequest(String subroutineName, JSubroutineParameters parameters, bool is_function)
		{
			this.subroutineName = subroutineName;
			// For a function the marker is appended to the caller's own parameter list, so that
			// list now holds the extra entry, and a null parameters argument throws here.
			if (is_function) parameters.add(new JDynArray("@call_to_function@"));
			this.parameters = parameters;
			this._is_function = is_function ? 1 : 0;
		}



		/// <summary>
		/// _is_function is not written. In this packet only the marker parameter carries function
		/// mode.
		/// </summary>
		public override void  writeObject(JalroVexObjectWriter writer, int version)
		{
			writer.writeObject(subroutineName);
			writer.writeObject(parameters);
		}
		
		public override void  readObject(JalroVexObjectReader reader, int version)
		{
			// Reads in the same order writeObject writes: name, then parameters.
			subroutineName = (String) reader.readObject();
			parameters = (JSubroutineParameters) reader.readObject();
		}
	}
}
