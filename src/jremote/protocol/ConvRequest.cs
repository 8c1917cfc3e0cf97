using System;
using com.jalrovex.framework.io;

namespace com.jalrovex.jremote.protocol
{
	
	/// <summary>
	/// Asks the server to run an ICONV or OCONV on a value with a conversion code. Type code 223.
	/// </summary>
	public class ConvRequest:JRemoteRequest
	{
		public const int ICONV = 1;
		public const int OCONV = 2;
		
		public override int Type()
		{
			return TYPE.ConvRequest;
		}
		
		public override int Version()
		{
			return 0;
		}

		/// <summary>
		/// Stays -1 when the parameterless constructor is used and readObject has not run.
		/// </summary>
		private int _convType = - 1;
		private String _data = null;
		private String _conversion = null;

		public ConvRequest()
		{
		}
		
        /// <summary>Gets the data.</summary>
		public virtual String Data
		{
			get
			{
				return _data;
			}
			
		}
        /// <summary>Gets the conversion.</summary>
		public virtual String Conversion
		{
			get
			{
				return _conversion;
			}
			
		}

		/// <summary>
		/// type is expected to be ICONV or OCONV, but it is not checked here.
		/// </summary>
		public ConvRequest(int type, String data, String conversion)
		{
			_convType = type;
			_data = data;
			_conversion = conversion;
		}

        /// <summary>Write this object to the given <see cref="com.jalrovex.framework.io.JalroVexObjectWriter" />.</summary>
		/// <param name="writer">The <see cref="com.jalrovex.framework.io.JalroVexObjectWriter" /> object.</param>
		/// <param name="version">The version.</param>
        public override void writeObject(JalroVexObjectWriter writer, int version)
		{
			// The order must match readObject: type, data, conversion.
			writer.writeInt(_convType);
			writer.writeObject(_data);
			writer.writeObject(_conversion);
        }

        /// <summary>Read this object from the given <see cref="com.jalrovex.framework.io.JalroVexObjectReader" />.</summary>
		/// <param name="reader">The <see cref="com.jalrovex.framework.io.JalroVexObjectReader" /> object.</param>
		/// <param name="version">The version.</param>
        public override void readObject(JalroVexObjectReader reader, int version)
		{
			_convType = reader.readInt();
			_data = (String) reader.readObject();
			_conversion = (String) reader.readObject();
        }
	}
}
