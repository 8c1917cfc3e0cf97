/*
 * Encodes objects into the tagged binary format that the stream reader decodes, and sends each
 * root object as one length-prefixed frame. Values are packed into an in-memory buffer through
 * bufferPacker. writeRootObject wraps one value in '[' and ']' and can GZIP-compress it; _flush
 * then writes the length and the bytes to the stream and starts a fresh buffer. Serializable
 * objects write their fields by calling back into writeObject and writeInt on this writer, so
 * their output lands in whichever buffer bufferPacker points at at that moment.
 */
using System;
using System.IO;
using com.jalrovex.jremote;
using com.jalrovex.framework.io.exception;

namespace com.jalrovex.framework.io
{
    public class StreamJalroVexObjectWriter : JalroVexObjectWriter
    {
        /// <summary>
        /// Target of every write; it is swapped temporarily during compression, so nested writes
        /// must go through this field.
        /// </summary>
        private BinaryStreamPacker bufferPacker;
        private System.IO.MemoryStream bufferStream;
        private BinaryStreamPacker streamPacker;
        private System.IO.Stream stream;
        private bool compressed;
        /// <summary>
        /// Root payloads longer than this many bytes are compressed when compression is on.
        /// </summary>
        private int compressionThreshold;

        public StreamJalroVexObjectWriter(System.IO.Stream stream, bool compressed, int compressionThreshold)
        {
            this.compressed = compressed;
            this.compressionThreshold = compressionThreshold;
            this.stream = stream;
            this.streamPacker = new BinaryStreamPacker(stream);
            reset();
        }

        public StreamJalroVexObjectWriter(System.IO.Stream stream) : this(stream, false, 0)
        {
        }

        /// <summary>
        /// Starts a new, empty buffer; it is called after each flush so that frames never share
        /// bytes.
        /// </summary>
        public void reset()
        {
            this.bufferStream = new MemoryStream();
            this.bufferPacker = new BinaryStreamPacker(bufferStream);
        }
        public void close()
        {
            bufferPacker.close();
        }

        /// <summary>
        /// The frame is built in memory and written to the stream in a single call as a u32 length
        /// followed by the body, e.g. a 12-byte body goes out as its length and then those 12
        /// bytes.
        /// </summary>
        private void _flush()
        {
            bufferPacker.flush();
            byte[] b = bufferStream.ToArray();
            MemoryStream frameStream = new MemoryStream();
            BinaryStreamPacker framePacker = new BinaryStreamPacker(frameStream);
            framePacker.outU32(b.Length);
            framePacker.outU8(b);
            streamPacker.outU8(frameStream.ToArray());
            reset();
        }

        public void writeInt(int i)
        {
            // Ints carry an 'I' tag and no ';', matching readInt.
            bufferPacker.outU8('I');
            bufferPacker.outU32(i);
        }

		public virtual void  writeObject(Object obj)
		{
			
			if (obj is String)
			{
				bufferPacker.outU8('s');
				bufferPacker.outString((String) obj);
				bufferPacker.outU8(';');
			}
			else if (obj is com.jalrovex.jremote.JDynArray)
			{
				// Written as a 'b' value nested inside 'j', hence the two closing ';' bytes.
				bufferPacker.outU8('j');
				bufferPacker.outU8('b');
				com.jalrovex.jremote.JDynArray jda = (com.jalrovex.jremote.JDynArray) obj;
				byte[] b = jda.getBytes();
				bufferPacker.outU32(b.Length);
				bufferPacker.outU8(b);
				bufferPacker.outU8(';');
				bufferPacker.outU8(';');
			}
			else
			{
				try
				{
                    // A null here, including a null string (which fails both 'is' checks), is sent
                    // as type Null with no version; other objects send type, version and then
                    // their own fields.
                    JalroVexSerializable serial = (JalroVexSerializable)obj;
					bufferPacker.outU8('L');
					if (serial == null)
					{
						// just NOT_FOUND (null)
						writeInt(TYPE.Null);
						bufferPacker.outU8(';');
					}
					else
					{
						writeInt(serial.Type());
						writeInt(serial.Version());
						serial.writeObject(this, serial.Version());
						bufferPacker.outU8(';');
					}
				}
				catch (System.Exception e)
				{
					throw e;
				}
			}
		}

        public virtual void writeRootObject(Object obj)
        {
            bufferPacker.outU8((byte)'[');
            if (!compressed)
                writeObject(obj);
            else
            {
                // Write object to temp buffer in order to to compression
                BinaryStreamPacker pack_old = bufferPacker;
                // The object is rendered into a separate buffer first so that its size can be
                // compared with the threshold before anything follows '['.
                MemoryStream stream_new = new MemoryStream();
                bufferPacker = new BinaryStreamPacker(stream_new);
                writeObject(obj);

                byte[] buffer = stream_new.ToArray();
                bufferPacker = pack_old;
                // With a threshold of 0, any non-empty payload is compressed; the letters "GZIP"
                // right after '[' are what the reader checks for.
                if (buffer.Length > compressionThreshold)
                {
                    byte[] compressedBuffer = new GZipCompressor().compress(buffer);
                    bufferPacker.outU8((byte)'G');
                    bufferPacker.outU8((byte)'Z');
                    bufferPacker.outU8((byte)'I');
                    bufferPacker.outU8((byte)'P');
                    bufferPacker.outU8(compressedBuffer);
                }
                else bufferPacker.outU8(buffer);
            }

            bufferPacker.outU8(']');
            // Nothing reaches the stream until this flush.
            _flush();
        }
    }
}
