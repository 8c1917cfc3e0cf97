/*
 * Decodes tagged binary messages from a stream back into objects. readRootObject reads one
 * length-prefixed frame from the stream, inflates it when it carries a GZIP marker, and loads it
 * into an in-memory unpacker. readObject, readInt, readBytes and readString then consume that
 * unpacker, so they only work after readRootObject has set it. Each value starts with a one-byte
 * tag ('s' string, 'b' bytes, 'j' JDynArray, 'L' serializable object, 'I' int), and every value
 * except an int ends with ';'. Object types other than Null, Error and SQLError are created by the
 * subclass through createObject.
 */
using System;
using System.Text;
using System.IO;
using com.jalrovex.jremote;
using com.jalrovex.framework.io.exception;

namespace com.jalrovex.framework.io
{
	
	public abstract class StreamJalroVexObjectReader:JalroVexObjectReader
	{
		/// <summary>
		/// Unpacker over the current frame; it is replaced on each readRootObject call and is null
		/// until the first one.
		/// </summary>
		private BinaryStreamUnpacker bufferUnpacker;
		/// <summary>
		/// Reads frame lengths and frame bodies straight from the underlying stream.
		/// </summary>
		private BinaryStreamUnpacker streamUnpacker;
		private Stream stream;
		private bool compressed;
		
		protected abstract JalroVexSerializable createObject(int objectType);
		
		public StreamJalroVexObjectReader(Stream stream, bool compressed)
		{
			this.compressed = compressed;
			this.stream = stream;
			this.streamUnpacker = new BinaryStreamUnpacker(stream);
		}
		
		public StreamJalroVexObjectReader(Stream stream):this(stream, false)
		{
		}
		
		private void  checkEndOfObjectMarker()
		{
			// Any byte other than ';' means the reader is out of step with the data and raises
			// UnexpectedCharacterException.
			char ch = (char) bufferUnpacker.inU8();
			if (ch != ';')
			{
				throw new UnexpectedCharacterException(ch);
			}
		}
		
		public virtual System.Object readObject()
		{
			char ch = (char) bufferUnpacker.inU8();
			if (ch =='s')
			{
				String s = bufferUnpacker.inString();
				checkEndOfObjectMarker();
				return s;
			}
			else if (ch == 'b')
			{
				// A byte array is a u32 length followed by that many raw bytes, e.g. 'b', 3, x, y,
				// z, ';'.
				int size = bufferUnpacker.inU32();
				byte[] b = bufferUnpacker.inU8(size);
				checkEndOfObjectMarker();
				return b;
			}
			else if (ch == 'j')
			{
				// The 'j' tag wraps a complete 'b' value, and the nested readObject consumes that
				// value's own ';', so a JDynArray ends with ';;', as the writer emits it.
				byte[] b = (byte[]) readObject();
				com.jalrovex.jremote.JDynArray jda = new com.jalrovex.jremote.JDynArray(b);
				checkEndOfObjectMarker();
				return jda;
			}
			else if (ch != 'L')
			{
				throw new UnexpectedCharacterException(ch);
			}
			
			// Is a generic object
			int objectType = readInt();
			JalroVexSerializable response = createGenericObjects(objectType);
			// A Null type yields no object and no version, matching the writer's 'L', I Null, ';'
			// form; only non-null objects read a version before their fields.
			if (response != null)
			{
				int objectVersion = readInt();
				response.readObject(this, objectVersion);
			}
			checkEndOfObjectMarker();
			return response;
		}

		/// <summary>
		/// Error and SQLError are built here so that every reader recognises them; all other codes
		/// go to the subclass, which decides what an unknown code does.
		/// </summary>
		private JalroVexSerializable createGenericObjects(int objectType)
		{
			JalroVexSerializable serial = null;
			
			if(objectType == TYPE.Null)
			{
				serial = null;
			}
			else if (objectType == TYPE.Error)
			{
				serial = new ErrorResponse();
			}
			else if (objectType == TYPE.SQLError)
			{
				serial = new SQLErrorResponse();
			}
			else
				serial = createObject(objectType);
			
			return serial;
		}
		
		/// <summary>
		/// An int is 'I' followed by a u32 and has no trailing ';'.
		/// </summary>
		public virtual int readInt()

		{
			char ch = (char) bufferUnpacker.inU8();
			if (ch != 'I')
			{
				throw new UnexpectedCharacterException(ch);
			}
			return bufferUnpacker.inU32();
		}
		
		public virtual byte[] readBytes()

		{
			byte[] b = null;
			char ch = (char) bufferUnpacker.inU8();
			if (ch != 'b')
			{
				throw new UnexpectedCharacterException(ch);
			}
			int size = bufferUnpacker.inU32();
			b = bufferUnpacker.inU8(size);
			checkEndOfObjectMarker();
			return b;
		}
		
		/// <summary>
		/// Accepts null, a string, or a JDynArray (for which it returns get(1)); any other object
		/// type fails the cast.
		/// </summary>
		public virtual System.String readString()

		{
			System.Object o = readObject();
			if (o == null)
				return ((System.String) o);
			
			if (o is System.String)
				return ((System.String) o);
			
			return ((com.jalrovex.jremote.JDynArray) o).get(1);
		}
		
		public virtual void  close()
		{
			bufferUnpacker.close();
		}

		
		public virtual JalroVexSerializable readRootObject()

		{
			// A frame is a u32 length plus a body; a body longer than 25 bytes with "GZIP" at
			// offsets 1 to 4 is treated as compressed.
			int size = streamUnpacker.inU32();
			byte[] buffer = streamUnpacker.inU8(size);
			if (buffer.Length > 25)
			{
				if (Encoding.ASCII.GetString(buffer, 1, 4).Equals("GZIP"))
				{
					// GZIP'ed buffer - unpack
					byte[] zippedBuffer = new byte[buffer.Length - 2 - 4];
					// The six bytes dropped are '[', the four marker letters and the closing ']';
					// e.g. a 106-byte frame yields 100 compressed bytes copied from offset 5.
					System.Array.Copy(buffer, 5, zippedBuffer, 0, zippedBuffer.Length);
					try
					{
						byte[] uncompressed = new GZipCompressor().uncompress(zippedBuffer);
						// The inflated payload is wrapped again in '[' and ']' so that the root
						// parsing below handles both forms the same way.
						buffer = new byte[1 + uncompressed.Length + 1];
						System.Array.Copy(uncompressed, 0, buffer, 1, uncompressed.Length);
						buffer[0] = (byte) '[';
						buffer[buffer.Length - 1] = (byte) ']';
					}
					catch (System.IO.InvalidDataException e)
					{
						// Corrupt GZIP data surfaces as an IOException, which the socket
						// connection turns into a JRemoteException.
						throw new System.IO.IOException("GZIP error: " + e.Message);
					}
				}
			}
			// All further reads for this message come from this in-memory copy, not from the
			// stream.
			bufferUnpacker = new BinaryStreamUnpacker(new MemoryStream(buffer));
			// Read root object
			JalroVexSerializable obj = null;
			
			byte controlChar;
			controlChar = (byte) (bufferUnpacker.inU8());
			if (controlChar != (byte) '[')
			{
				throw new System.IO.IOException("Expected START OF ROOT OBJECT ([), got: " + ((char) controlChar));
			}
            // The cast requires the root to be a JalroVexSerializable or null; a root string or
            // byte array fails here.
            obj = (JalroVexSerializable)readObject();
			controlChar = (byte) (bufferUnpacker.inU8());
			if (controlChar != (byte) ']')
			{
				throw new System.IO.IOException("Expected END OF ROOT OBJECT (]), got: " + ((char) controlChar));
			}
			return obj;
		}
	}
}
