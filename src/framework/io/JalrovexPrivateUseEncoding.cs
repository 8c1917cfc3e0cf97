/*
 * Wraps another Encoding so that marker characters pass through as single raw bytes, while the
 * wrapped encoding encodes and decodes everything else. GetBytes, GetCharCount and GetChars each
 * scan their input, hand every run between markers to m_baseEncoding in one call, and emit each
 * marker directly. GetByteCount instead takes the base count and corrects it per marker. The
 * counting methods must agree with the converting ones, or buffers sized from them overflow or
 * leave gaps. Name, code page, preamble and maximum counts come straight from the wrapped
 * encoding.
 */
using System;
using System.Text;

namespace com.jalrovex.framework.io
{
    /// <summary>
    /// For UTF-8 the delimiters map through private-use characters. Decoding turns any byte 251 to
    /// 255 into U+F8 plus that byte, and encoding turns U+F8FB to U+F8FF back into that byte.
    /// Example: byte 0xFE becomes U+F8FE, which becomes 0xFE again.
    /// </summary>
    internal class JalrovexPrivateUseEncoding : Encoding
    {
        /// <summary>
        /// Encoding for all non-marker data; the public constructor assigns it once and every
        /// override reads it.
        /// </summary>
        private Encoding m_baseEncoding;

        private JalrovexPrivateUseEncoding() : base()
        {
        }

        public JalrovexPrivateUseEncoding(Encoding baseEncoding) : base()
        {
            this.m_baseEncoding = baseEncoding;
        }

        /// <summary>
        /// Returns the wrapped encoding's code page, 65001 for a UTF-8 base, so code-page checks
        /// see no difference from plain UTF-8.
        /// </summary>
        public override int CodePage
        {
            get
            {
                return m_baseEncoding.CodePage;
            }
        }

        public override string EncodingName
        {
            get
            {
                return "JALROVEX " + m_baseEncoding.EncodingName;
            }
        }

        private static bool IsJRemoteSingleChar(char c)
        {
            return c >= JalrovexConstants.FM_UNICODE && c <= JalrovexConstants.SM_UNICODE;
        }

        private static bool IsJRemoteSingleByte(byte b)
        {
            // Bytes 251 to 255 never occur in valid UTF-8, so splitting the input there never cuts
            // a character apart.
            return b >= JalrovexConstants.FM_INTERNAL;
        }

        public override int GetByteCount(char[] chars, int index, int count)
        {
            // UTF-8 counts each U+F8xx character as three bytes but GetBytes writes one, hence
            // minus two per marker. Example: "A" plus U+F8FE counts 1 + 3 = 4, less 2 gives 2
            // bytes, 0x41 and 0xFE.
            int byteCount = m_baseEncoding.GetByteCount(chars, index, count);
            for (int i = index; i < (index + count); ++i)
            {
                if (IsJRemoteSingleChar(chars[i]))
                {
                    byteCount -= 2;
                }
            }
            return byteCount;
        }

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
            if (byteIndex < 0 || byteIndex > bytes.Length)
            {
                throw new ArgumentOutOfRangeException("byteIndex");
            }
            int byteStartIndex = byteIndex;
            int charStart = charIndex;
            int i = charIndex;
            // Each run between markers goes to the base encoder in one call, so multi-byte
            // sequences inside a run are never cut; bytes must have room from byteIndex for the
            // count GetByteCount returns.
            while (i < (charIndex + charCount))
            {
                if (IsJRemoteSingleChar(chars[i]))
                {
                    if ((i - charStart) > 0)
                    {
                        byteIndex += m_baseEncoding.GetBytes(chars, charStart, (i - charStart), bytes, byteIndex);
                    }
                    // The low byte of U+F8FB to U+F8FF is 0xFB to 0xFF.
                    bytes[byteIndex++] = (byte)(chars[i] & 0xFF);
                    charStart = i + 1;
                }
                i++;
            }
            // Flushes the run after the last marker, or the whole input when there was no marker.
            if ((i - charStart) > 0)
            {
                byteIndex += m_baseEncoding.GetBytes(chars, charStart, (i - charStart), bytes, byteIndex);
            }
            // Returns the number of bytes written, not the final index.
            return byteIndex - byteStartIndex;
        }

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
            int countLength = 0;
            int byteStart = index;
            int i = index;
            // Each marker byte counts as one character and the base counts each run. Example: 0x41
            // 0xFE 0x42 gives 1 + 1 + 1 = 3.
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
            // Splits the input the same way as GetCharCount, so the number written here equals
            // that count; chars must have room for it from charIndex. Example: 0x41 0xFF gives 'A'
            // then U+F8FF.
            while (i < (byteIndex + byteCount))
            {
                if (IsJRemoteSingleByte(bytes[i]))
                {
                    if ((i - byteStart) > 0)
                    {
                        charIndex += m_baseEncoding.GetChars(bytes, byteStart, (i - byteStart), chars, charIndex);
                    }
                    chars[charIndex++] = (char)(0xF800 | bytes[i]);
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

        public override int GetMaxByteCount(int charCount)
        {
            // The base maximum stays an upper bound, since a marker becomes one byte instead of
            // UTF-8's three.
            return m_baseEncoding.GetMaxByteCount(charCount);
        }

        public override int GetMaxCharCount(int byteCount)
        {
            // Also an upper bound, because a marker byte yields exactly one character.
            return m_baseEncoding.GetMaxCharCount(byteCount);
        }

        public override byte[] GetPreamble()
        {
            return m_baseEncoding.GetPreamble();
        }
    }
}
