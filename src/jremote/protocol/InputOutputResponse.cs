using System;
using com.jalrovex.framework.io;

namespace com.jalrovex.jremote.protocol
{
	/// <summary>
	/// Terminal I/O sent by the server while a call or command runs. Type code 305. Command 2
	/// carries output to print; command 1 asks for a line of input.
	/// </summary>
	public class InputOutputResponse : JRemoteResponse
	{
		private int command;
		private JDynArray output;

		public virtual int Command
		{
			get
			{
				return command;
			}
		}

		public virtual JDynArray Output()
		{
			return output;
		}

		public override int Type()
		{
			return TYPE.InputOutputResponse;
		}

		public override void writeObject(JalroVexObjectWriter writer, int version)
		{
		}

		public override void readObject(JalroVexObjectReader reader, int version)
		{
			// The command comes first, then the output text.
			command = reader.readInt();
			output = (JDynArray) reader.readObject();
		}
	}
}
