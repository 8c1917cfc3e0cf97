/*
 * Request of type MonitoringRequest, version 0, carrying one command string; it can be written but
 * not decoded.
 */
using System;
using System.IO;
using com.jalrovex.framework.io;

namespace com.jalrovex.jremote.protocol
{

	public class MonitoringRequest : JRemoteRequest
	{

		private string command;

		/// <summary>
		/// {@inheritDoc}
		/// </summary>
		public override int Type()
		{
			return TYPE.MonitoringRequest;
		}

		/// <summary>
		/// {@inheritDoc}
		/// </summary>
		public override int Version()
		{
			return 0;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public MonitoringRequest(string command)
		{
			this.command = command;
		}

		/// <summary>
		/// {@inheritDoc}
		/// </summary>
		public override void writeObject(JalroVexObjectWriter writer, int version)
		{
			// The command is the entire payload, passed to writeObject as given, null included.
			writer.writeObject(command);
		}

		/// <summary>
		/// {@inheritDoc}
		/// </summary>
		public override void readObject(JalroVexObjectReader reader, int version)
		{
			// Decoding on this side fails every time, so instances come only from the constructor.
			throw new IOException("This method should not be called really.");
		}
	}

}
