/*
 * Request of type RemoteInputRequest, version 0, carrying one input line that is fixed at
 * construction and exposed read-only.
 */
using System;
using com.jalrovex.framework.io;

namespace com.jalrovex.jremote.protocol
{
	public class RemoteInputRequest : JRemoteRequest
	{

		private string inputLine;

		public override int Type()
		{
			return TYPE.RemoteInputRequest;
		}

		public override int Version()
		{
			return 0;
		}

		/// <summary>
		/// No setter; only the constructor or readObject changes the line.
		/// </summary>
		public virtual string InputLine
		{
			get
			{
				return inputLine;
			}
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public RemoteInputRequest(string line)
		{
			inputLine = line;
		}

		/// <summary>
		/// {@inheritDoc}
		/// </summary>
		public override void writeObject(JalroVexObjectWriter writer, int version)
		{
			writer.writeObject(inputLine);
		}

		/// <summary>
		/// {@inheritDoc}
		/// </summary>
		public override void readObject(JalroVexObjectReader reader, int version)
		{
			// Decoded with readString, whereas writeObject sends the line through writeObject.
			inputLine = reader.readString();
		}
	}

}
