using System;
using System.Text;

namespace com.jalrovex.framework.io
{
	/// <summary>
	/// JalrovexEncoding class
	/// </summary>
    internal class JalrovexEncoding : Encoding
    {
        /// <summary>
        /// Wraps a base encoding so that characters 252, 253 and 254 always map one-to-one to bytes
        /// of the same value and never go through the base. All other text is encoded and decoded
        /// by the base.
        /// </summary>
        private const int UTF8_CODE_PAGE = 65001;
        private const int US_ASCII_CODE_PAGE = 20127;

        private Encoding m_baseEncoding;

        /// <summary>
        /// Get encoding
        /// </summary>
        /// <param name="name">Encoding name</param>
        /// <returns>Jalrovex Encoding</returns>
        public static Encoding GetEncoding(string name)
        {
            // Encoding.GetEncoding here is the framework method, not these overloads. UTF-8 is
            // wrapped by JalrovexPrivateUseEncoding, because UTF-8 writes characters 252 to 254 as
            // two bytes. US-ASCII is returned unwrapped. Every other code page is wrapped by this
            // class. An unknown name throws from the framework call.
            Encoding encoding = Encoding.GetEncoding(name);
			if (encoding.CodePage == UTF8_CODE_PAGE)
			{
		        return new JalrovexPrivateUseEncoding(encoding);
			}
			else if (encoding.CodePage == US_ASCII_CODE_PAGE)
			{
			    return encoding;
			}
		    return new JalrovexEncoding(encoding);
        }

        /// <summary>
        /// Get encoding
        /// </summary>
        /// <param name="name">Encoding name</param>
        /// <param name="encoderFallback">Encoder fallback </param>
        /// <param name="decoderFallback">Decoder fallback</param>
        /// <returns>Jalrovex Encoding</returns>
        public static Encoding GetEncoding(string name, EncoderFallback encoderFallback, DecoderFallback decoderFallback)
        {
			// The same selection as the overload above; the fallbacks apply only to the text
			// handled by the base encoding.
			Encoding encoding = Encoding.GetEncoding(name, encoderFallback, decoderFallback);
			if (encoding.CodePage == UTF8_CODE_PAGE)
			{
		        return new JalrovexPrivateUseEncoding(encoding);
			}
			else if (encoding.CodePage == US_ASCII_CODE_PAGE)
			{
			    return encoding;
			}
		    return new JalrovexEncoding(encoding);
        }

        /// <summary>
        /// Get encoding
        /// </summary>
        /// <param name="codepage">CodePage name</param>
        /// <returns>Jalrovex Encoding</returns>
        public static Encoding GetEncoding(int codepage)
        {
			Encoding encoding = Encoding.GetEncoding(codepage);
			if (encoding.CodePage == UTF8_CODE_PAGE)
			{
		        return new JalrovexPrivateUseEncoding(encoding);
			}
			else if (encoding.CodePage == US_ASCII_CODE_PAGE)
			{
			    return encoding;
			}
		    return new JalrovexEncoding(encoding);
        }

        /// <summary>
        /// Get encoding
        /// </summary>
        /// <param name="codepage">CodePage name</param>
        /// <param name="encoderFallback">Encoder fallback </param>
        /// <param name="decoderFallback">Decoder fallback</param>
        /// <returns>Jalrovex Encoding</returns>
        public static Encoding GetEncoding(int codepage, EncoderFallback encoderFallback, DecoderFallback decoderFallback)
        {
			Encoding encoding = Encoding.GetEncoding(codepage, encoderFallback, decoderFallback);
			if (encoding.CodePage == UTF8_CODE_PAGE)
			{
		        return new JalrovexPrivateUseEncoding(encoding);
			}
			else if (encoding.CodePage == US_ASCII_CODE_PAGE)
			{
			    return encoding;
			}
		    return new JalrovexEncoding(encoding);
        }

        /// <summary>
        /// JalrovexEncoding Constructor
        /// </summary>
        private JalrovexEncoding() : base()
        {
        }

        /// <summary>
        /// JalrovexEncoding Constructor
        /// </summary>
        /// <param name="baseEncoding">underlying encoding</param>
        private JalrovexEncoding(Encoding baseEncoding) : base()
        {
            m_baseEncoding = baseEncoding;
        }

        /// <summary>
        /// The CodePage property that returns the encoded data's code page
        /// </summary>
        public override int CodePage
        {
            get
            {
                // Reports the base code page, so CodePage alone cannot tell a wrapped encoding
                // from its base.
                return m_baseEncoding.CodePage;
            }
        }

        /// <summary>
        /// This property returns the encoding name
        /// </summary>
        public override string EncodingName
        {
            get
            {
                return "JALROVEX " + m_baseEncoding.EncodingName;
            }
        }

        private static bool IsJRemoteSingleChar(char c)
        {
            // Compared by value: 254 is U+00FE, not a private-use character.
            return c == JalrovexConstants.AM_INTERNAL || c == JalrovexConstants.VM_INTERNAL || c == JalrovexConstants.SVM_INTERNAL;
        }

        private static bool IsJRemoteSingleByte(byte b)
        {
            return b == JalrovexConstants.AM_INTERNAL || b == JalrovexConstants.VM_INTERNAL || b == JalrovexConstants.SVM_INTERNAL;
        }

        /// <summary>
        /// This method determines how many bytes are needed to encode a specified number of characters
        /// </summary>
        /// <param name="chars">character array</param>
        /// <param name="index">character array start index</param>
        /// <param name="count">encoding character count</param>
        /// <returns>byte count</returns>
        public override int GetByteCount(char[] chars, int index, int count)
        {
            // This equals what GetBytes writes only while the base also uses one byte for each of
            // the three delimiter characters.
            return m_baseEncoding.GetByteCount(chars, index, count);
        }

        /// <summary>
        /// This method encodes a set of characters from the specified character array into the specified byte array.
        /// </summary>
        /// <param name="chars">character array</param>
        /// <param name="charIndex">character array start index</param>
        /// <param name="charCount">encoding character count</param>
        /// <param name="bytes">encoded byte array</param>
        /// <param name="byteIndex">encoded byte array start index</param>
        /// <returns>encoding bytes length</returns>
        public override int GetBytes(char[] chars, int charIndex, int charCount, byte[] bytes, int byteIndex)
        {
            if (chars == null)
            {
                throw new ArgumentNullException("chars");
            }
            if (bytes == null)
            {
                throw new ArgumentNullException("bytes");
            }
            if (charIndex < 0)
            {
                throw new ArgumentOutOfRangeException("charIndex");
            }
            if (charCount < 0)
            {
                throw new ArgumentOutOfRangeException("charCount");
            }
            if ((chars.Length - charIndex) < charCount)
            {
                throw new ArgumentOutOfRangeException("chars");
            }
            // byteIndex may equal bytes.Length when nothing is written. A short output array fails
            // in the base call or on the delimiter write.
            if (byteIndex < 0 || byteIndex > bytes.Length)
            {
                throw new ArgumentOutOfRangeException("byteIndex");
            }
            // Runs of ordinary characters go to the base in one call, and each delimiter becomes
            // its own byte. Example: "A", 254, "B" gives base("A"), 0xFE, base("B").
            int byteStartIndex = byteIndex;
            int charStart = charIndex;
            int i = charIndex;
            while (i < (charIndex + charCount))
            {
                if (IsJRemoteSingleChar(chars[i]))
                {
                    // Empty runs, such as two delimiters in a row, never reach the base.
                    if ((i - charStart) > 0)
                    {
                        byteIndex += m_baseEncoding.GetBytes(chars, charStart, (i - charStart), bytes, byteIndex);
                    }
                    // The mask loses nothing because the character is always 252 to 254.
                    bytes[byteIndex++] = (byte)(chars[i] & 0xFF);
                    charStart = i + 1;
                }
                i++;
            }
            // Flushes the run after the last delimiter, or the whole input when there is no
            // delimiter.
            if ((i - charStart) > 0)
            {
                byteIndex += m_baseEncoding.GetBytes(chars, charStart, (i - charStart), bytes, byteIndex);
            }
            return byteIndex - byteStartIndex;
        }

        /// <summary>
        /// This method calculates the number of characters produced by decoding a specified number of bytes in a byte array.
        /// </summary>
        /// <param name="bytes">byte array</param>
        /// <param name="index">byte array start index</param>
        /// <param name="count">decoding character count</param>
        /// <returns>decoding character length</returns>
        public override int GetCharCount(byte[] bytes, int index, int count)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException("bytes");
            }
            if (index < 0)
            {
                throw new ArgumentOutOfRangeException("index");
            }
            if (count < 0)
            {
                throw new ArgumentOutOfRangeException("count");
            }
            if ((bytes.Length - index) < count)
            {
                throw new ArgumentOutOfRangeException("bytes");
            }
            // Every byte 252 to 254 counts as one character. This relies on those bytes never
            // appearing inside a multibyte sequence of the base encoding.
            int countLength = 0;
            int byteStart = index;
            int i = index;
            while (i < (index + count))
            {
                if (IsJRemoteSingleByte(bytes[i]))
                {
                    if ((i - byteStart) > 0)
                    {
                        countLength += m_baseEncoding.GetCharCount(bytes, byteStart, (i - byteStart));
                    }
                    ++countLength;
                    byteStart = i + 1;
                }
                ++i;
            }
            if ((i - byteStart) > 0)
            {
                countLength += m_baseEncoding.GetCharCount(bytes, byteStart, (i - byteStart));
            }
            return countLength;
        }

        /// <summary>
        /// This method decodes all the bytes in the specified byte array into a set of characters that are stored in the specified character array.
        /// </summary>
        /// <param name="bytes">byte array</param>
        /// <param name="byteIndex">byte array start index</param>
        /// <param name="byteCount">byte array length</param>
        /// <param name="chars">decoding character array</param>
        /// <param name="charIndex">decoding character array start index</param>
        /// <returns>decoding length</returns>
        public override int GetChars(byte[] bytes, int byteIndex, int byteCount, char[] chars, int charIndex)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException("bytes");
            }
            if (chars == null)
            {
                throw new ArgumentNullException("chars");
            }
            if (byteIndex < 0)
            {
                throw new ArgumentOutOfRangeException("byteIndex");
            }
            if (byteCount < 0)
            {
                throw new ArgumentOutOfRangeException("byteCount");
            }
            if ((bytes.Length - byteIndex) < byteCount)
            {
                throw new ArgumentOutOfRangeException("bytes");
            }
            if (charIndex < 0 || charIndex > chars.Length)
            {
                throw new ArgumentOutOfRangeException("charIndex");
            }
            int charStartIndex = charIndex;
            int byteStart = byteIndex;
            int i = byteIndex;
            while (i < (byteIndex + byteCount))
            {
                if (IsJRemoteSingleByte(bytes[i]))
                {
                    if ((i - byteStart) > 0)
                    {
                        charIndex += m_baseEncoding.GetChars(bytes, byteStart, (i - byteStart), chars, charIndex);
                    }
                    // The byte is widened to the character of the same value, the reverse of
                    // GetBytes.
                    chars[charIndex++] = (char)bytes[i];
                    byteStart = i + 1;
                }
                ++i;
            }
            if ((i - byteStart) > 0)
            {
                charIndex += m_baseEncoding.GetChars(bytes, byteStart, (i - byteStart), chars, charIndex);
            }
            return charIndex - charStartIndex;
        }
        /// <summary>
        /// Calculates the maximum number of bytes produced by encoding the specified number of characters
        /// </summary>
        /// <param name="charCount">Character counts</param>
        /// <returns>bytes counts</returns>
        public override int GetMaxByteCount(int charCount)
        {
            // Both size limits are the base encoding's own.
            return m_baseEncoding.GetMaxByteCount(charCount);
        }

        /// <summary>
        /// This method calculates the maximum number of characters produced by decoding the specified number of bytes.
        /// </summary>
        /// <param name="byteCount">byte counts</param>
        /// <returns>character counts</returns>
        public override int GetMaxCharCount(int byteCount)
        {
            return m_baseEncoding.GetMaxCharCount(byteCount);
        }

        /// <summary>
        /// This method returns a byte array that contains the preamble that identifies the Encoding object
        /// </summary>
        /// <returns>byte array</returns>
        public override byte[] GetPreamble()
        {
            // The base preamble is passed through unchanged.
            return m_baseEncoding.GetPreamble();
        }
    }
}
