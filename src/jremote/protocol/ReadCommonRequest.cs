/*
 * Request of type ReadCommonRequest, version 0, carrying one name; the only constructor requires
 * it.
 */
using System;
using com.jalrovex.framework.io;

namespace com.jalrovex.jremote.protocol
{

	public class ReadCommonRequest : JRemoteRequest
	{

		private string _name;

		/// <summary>
		/// {@inheritDoc}
		/// </summary>
		public override int Type()
		{
			return TYPE.ReadCommonRequest;
		}

		/// <summary>
		/// {@inheritDoc}
		/// </summary>
		public override int Version()
		{
			return 0;
		}

		public ReadCommonRequest(string name)
		{
			_name = name;
		}

		/// <summary>
		/// {@inheritDoc}
		/// </summary>
		public override void writeObject(JalroVexObjectWriter writer, int version)
		{
			writer.writeObject(_name);
		}

		/// <summary>
		/// {@inheritDoc}
		/// </summary>
		public override void readObject(JalroVexObjectReader reader, int version)
		{
			// Reads back the single object writeObject sends; a non-string object makes the cast
			// throw InvalidCastException.
			_name = (string)reader.readObject();
		}
	}

}
