using System.IO;
using System.Text;

namespace com.jalrovex.framework.io
{
	/// <summary>
	/// Reads big-endian unsigned values and 16-bit-length-prefixed strings from a stream.
	/// </summary>
	public class BinaryStreamUnpacker
	{
		/// <summary>System.IO.BinaryReader object that gets the data from stream.</summary>
		private BinaryReader reader;

		/// <summary>Instantiates a new instance of the BinaryStreamUnpacker class related to an input stream.</summary>
		/// <param name="istream">System.IO.Stream instance of the input stream.</param>
		public BinaryStreamUnpacker(Stream istream)
		{
			open(istream);
		}
		/// <summary>
		/// Open the stream.
		/// </summary>
		/// <param name="istream">System.IO.Stream instance of the input stream.</param>
		public void open(Stream istream)
		{
			this.reader = new BinaryReader(istream);
		}
		/// <summary>
		/// Close the instance of this class.
		/// </summary>
		public void close()
		{
			reader.Close();
		}
		/// <summary>Reads one byte from the stream.</summary>
		/// <returns>The read value.</returns>
		public int inU8()
		{
			// ReadByte throws EndOfStreamException at the end of the stream.
			return reader.ReadByte();
		}
		/// <summary>Reads a byte array from the stream.</summary>
		/// <param name="length">Number of bytes to be read.</param>
		/// <returns>The byte array.</returns>
		public byte[] inU8(int length)
		{
			// Near the end of the stream ReadBytes may return fewer than length bytes.
			return reader.ReadBytes(length);
		}
		/// <summary>Reads one 2-byte encoded value from the stream.</summary>
		/// <returns>The read value.</returns>
		public int inU16()
		{
			// High byte first, so bytes 0x01 0x02 give 258.
			return ((inU8() << 8) | inU8());
		}
		/// <summary>Reads one 4-byte encoded value from the stream.</summary>
		/// <returns>The read value.</returns>
		public int inU32()
		{
			// C# evaluates left to right, so the first byte read becomes the top byte. A first
			// byte of 0x80 or more gives a negative int.
			return ((inU8() << 24) | (inU8() << 16) | (inU8() << 8) | inU8());
		}
		/// <summary>Reads a string from the stream.</summary>
		/// <returns>The string read.</returns>
		public string inString()
		{
			int length = inU16();
			// The length is 16 bits, so a string holds at most 65535 bytes. It is decoded with the
			// machine's default code page.
			return  Encoding.Default.GetString(inU8(length));
		}
	}
}
