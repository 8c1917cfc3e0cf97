/*
 * Writes bytes, big-endian integers and length-prefixed strings to a stream through one
 * BinaryWriter, splitting each integer into single bytes with the high byte first.
 */
using System.IO;

namespace com.jalrovex.framework.io
{
    public class BinaryStreamPacker
    {
        private BinaryWriter writer;

        public BinaryStreamPacker(Stream ostream)
        {
            open(ostream);
        }

        /// <summary>
        /// Creates a new writer over the stream; any earlier writer is replaced without being
        /// closed.
        /// </summary>
        public void open(Stream ostream)
        {
            writer = new BinaryWriter(ostream);
        }

        public void close()
        {
            writer.Close();
        }

        public void flush()
        {
            writer.Flush();
        }

        public void outU8(byte[] b)
        {
            writer.Write(b);
        }

        public void outU8(int b)
        {
            // Only the low 8 bits are kept, so 0x1FF writes 0xFF.
            writer.Write((byte)b);
        }

        public void outU16(int b)
        {
            outU8((b >> 8) & 0xFF);
            outU8(b & 0xFF);
        }

        public void outU32(int i)
        {
            // 0x01020304 is written as 01 02 03 04; the masks drop the sign bits that an
            // arithmetic shift brings in for negative values.
            outU8((i >> 24) & 0xFF);
            outU8((i >> 16) & 0xFF);
            outU8((i >> 8) & 0xFF);
            outU8(i & 0xFF);
        }

        /// <summary>
        /// The length prefix counts the encoded bytes, as BinaryStreamUnpacker.inString reads it.
        /// </summary>
        public void outString(string s)
        {
            byte[] b = System.Text.Encoding.Default.GetBytes(s);
            outU16(b.Length);
            if (b.Length > 0)
            {
                outU8(b);
            }
        }
    }
}
