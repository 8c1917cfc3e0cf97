/*
 * Converts ints to and from four big-endian bytes and renders byte arrays as lowercase hex;
 * readInt reverses writeInt exactly.
 */
using System;
using System.Text;

namespace com.jalrovex.framework.io
{

	public class ByteTools
	{
		public const int NUMBER_OF_BITS_IN_A_BYTE = 8;

		public const short MASK_TO_BYTE = 0x00FF;

		public const int SIZE_OF_AN_INT_IN_BYTES = 4;

		/// <summary>
		/// Most significant byte goes to p_dest[0]; p_dest needs at least four elements. Example:
		/// 0x01020304 gives {1, 2, 3, 4}.
		/// </summary>
		public static void writeInt(byte[] p_dest, int p_toWrite)
		{
			p_dest[0] = (byte)(p_toWrite >> 24);
			p_dest[1] = (byte)((p_toWrite >> 16) & MASK_TO_BYTE);
			p_dest[2] = (byte)((p_toWrite >> 8) & MASK_TO_BYTE);
			p_dest[3] = (byte)(p_toWrite & MASK_TO_BYTE);
		}

		public static byte[] intToByteArray(int value)
		{
			byte[] temp = new byte[SIZE_OF_AN_INT_IN_BYTES];
			writeInt(temp, value);
			return temp;
		}

		public static int readInt(byte[] p_src)
		{
			int res = (p_src[3] & MASK_TO_BYTE);
			res |= ((p_src[2] & MASK_TO_BYTE) << 8);
			res |= ((p_src[1] & MASK_TO_BYTE) << 16);
			res |= ((p_src[0] & MASK_TO_BYTE) << 24);

			return res;
		}

		public static string dumpBytes(byte[] bs)
		{
			StringBuilder sb = new StringBuilder(bs.Length);
			for (int i = 0; i < bs.Length; i++)
			{
				// Adding 256 forces three hex digits and Substring(1) drops the leading 1, so 0x0A
				// gives "10a", then "0a".
				String hexVal = Convert.ToString(256 + (bs[i] & 0xff), 16).Substring(1);
				sb.Append((hexVal.Length < 2 ? "0" : "") + hexVal);
			}
			return sb.ToString();
		}
	}

}
