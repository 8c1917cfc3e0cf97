/*
 * Request of type ClearFileRequest, version 0, whose only field is a file name, set by the
 * constructor or the property.
 */
using System;
using com.jalrovex.framework.io;

namespace com.jalrovex.jremote.protocol
{

	public class ClearFileRequest : JRemoteRequest
	{

		private string fileName;

		public virtual string FileName
		{
			get
			{
				return fileName;
			}
			set
			{
				fileName = value;
			}
		}


		/// <summary>
		/// {@inheritDoc}
		/// </summary>
		public override int Type()
		{
			return TYPE.ClearFileRequest;
		}

		/// <summary>
		/// {@inheritDoc}
		/// </summary>
		public override int Version()
		{
			return 0;
		}

		/// <summary>
		/// Leaves fileName null until FileName is set or readObject fills it.
		/// </summary>
		public ClearFileRequest()
		{
		}

		public ClearFileRequest(string fileName)
		{
			this.fileName = fileName;
		}

		/// <summary>
		/// {@inheritDoc}
		/// </summary>
		public override void writeObject(JalroVexObjectWriter writer, int version)
		{
			writer.writeObject(fileName);
		}

		/// <summary>
		/// {@inheritDoc}
		/// </summary>
		public override void readObject(JalroVexObjectReader reader, int version)
		{
			// Mirrors writeObject; the cast throws InvalidCastException if the decoded object is
			// not a string, while null stays null.
			fileName = (string)reader.readObject();
		}
	}

}
