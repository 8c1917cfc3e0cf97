/*
 * Response with no payload, reported as type TYPE.OKResponse at version 0.
 */
using System;

namespace com.jalrovex.framework.io
{
	public class OKResponse : Response
	{
		private static string CN = typeof(OKResponse).FullName;

		/// <summary>
		/// {@inheritDoc}
		/// </summary>
		public override int Type()
		{
			return TYPE.OKResponse;
		}

		/// <summary>
		/// {@inheritDoc}
		/// </summary>
		public override int Version()
		{
			return 0;
		}

		/// <summary>
		/// {@inheritDoc}
		/// </summary>
		public override void writeObject(JalroVexObjectWriter writer, int version)
		{
		}

		/// <summary>
		/// {@inheritDoc}
		/// </summary>
		public override void readObject(JalroVexObjectReader reader, int version)
		{
			// Reads one string and discards it, although writeObject writes nothing; the instance
			// holds no state to fill.
			reader.readString();
		}
	}

}
