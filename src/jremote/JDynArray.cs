/*
 * Keeps a record as one byte buffer that three mark bytes split into attributes, values within an
 * attribute and sub-values within a value, each numbered from 1, and reads, counts, inserts,
 * replaces or deletes any element in place. Operations on an element call resetCursor, then
 * moveCursorToElement, insertElement or replaceElement narrow the shared _startIndex/_endIndex
 * window level by level, and the static scanners index, lastIndex, count and dcount look only
 * inside that window. Edits rewrite the bytes after the window through insertBytes or
 * replaceBytes, with _length marking how much of the padded stream is content. Text is converted
 * through an encoding looked up by name on first use.
 */
using System;
using System.IO;

namespace com.jalrovex.jremote
{
    using JalroVexSerializable = com.jalrovex.framework.io.JalroVexSerializable;
    using JalrovexConstants = com.jalrovex.framework.JalrovexConstants;

    public class JDynArray : JalroVexSerializable
    {
        /// <summary>
        /// checkBuffer rounds the current capacity down to a multiple of this and adds it to the
        /// size it needs.
        /// </summary>
        private const int BUFFER_INCREMENT = 64;
        /// <summary>
        /// All byte-level scans use these internal mark bytes whatever the encoding is; the AM, VM
        /// and SVM properties give the characters to use when building strings.
        /// </summary>
        private static byte _AM = (byte)JalrovexConstants.AM_INTERNAL; //Attribute   Marker
        private static byte _VM = (byte)JalrovexConstants.VM_INTERNAL; //Value        Marker
        private static byte _SVM = (byte)JalrovexConstants.SVM_INTERNAL; //Sub-value   Marker
        /// <summary>
        /// Shared result for a negative index and for element helpers that add no marks.
        /// </summary>
        private static readonly byte[] EMPTY_ARRAY = new byte[]{};

        public int Type()
        {
            return com.jalrovex.framework.io.TYPE.JDynArray;
        }

        public int Version()
        {
            return 0;
        }

        /// <summary>
        /// Lets subclasses read or set the cursor; every element lookup resets it, so a value holds
        /// only until the next call.
        /// </summary>
        protected internal virtual int StartIndex
        {
            get { return _startIndex; }
            set { _startIndex = value; }
        }

        protected internal virtual int EndIndex
        {
            get { return _endIndex; }
            set { _endIndex = value; }
        }

        /// <summary>
        /// Counts fields over the whole content: 0 when it is empty, otherwise attribute marks plus
        /// one, so "A" gives 1 and a lone mark gives 2.
        /// </summary>
        public virtual int NumberOfAttributes
        {
            get
            {
                resetCursor();
                return dcount(_dynArray, _AM, _startIndex, _endIndex);
            }
        }

        /// <summary>
        /// Only the first _length bytes are content; the stream is longer, and the bytes past
        /// _length are padding or leftovers from a rewrite that shrank. Its buffer is read through
        /// GetBuffer, which the parameterless MemoryStream allows.
        /// </summary>
        private MemoryStream _dynArray = new MemoryStream();
        private string _encodingName = Overides.DefaultCodePage;
        private bool _rawToString = Overides.RawJDynArrayToString;
        /// <summary>
        /// Resolved from _encodingName by getEncoding; null means it has not been looked up yet.
        /// </summary>
        private System.Text.Encoding _encoding = null;
        /// <summary>
        /// Number of content bytes; every constructor sets it to 0 before any data is added.
        /// </summary>
        private int _length = -1;
        /// <summary>
        /// The cursor is the half-open window [_startIndex, _endIndex) over the content that
        /// selects the current element; all methods share it.
        /// </summary>
        private int _startIndex = -1;
        private int _endIndex = -1;
        private String stringRepr = null;


        public JDynArray()
        {
            _length = 0;
            stringRepr = null;
        }

        public JDynArray(byte[] dynArray) : this()
        {
            if (dynArray != null)
            {
                // The stream is grown first, then SetLength(Capacity) exposes the whole allocated
                // buffer as stream length; the copy starts at 0 and _length marks where it ends. A
                // null array leaves the content empty.
                checkBuffer(dynArray.Length);

                _length = dynArray.Length;
                _dynArray.SetLength(_dynArray.Capacity);
                _dynArray.Position = 0;
                _dynArray.Write(dynArray, 0, dynArray.Length);
            }
            stringRepr = null;
        }

        public JDynArray(String strElement) : this()
        {
            if (strElement != null)
            {
                // The string is encoded with the encoding named by Overides.DefaultCodePage, since
                // none can be chosen here, and written at the end of the still empty content.
                resetCursor();
                byte[] _insertStr = getEncoding().GetBytes(strElement);
                insertBytes(_insertStr);
            }
            stringRepr = null;
        }

        /// <summary>
        /// The bytes are copied as they are and the encoding name is taken over afterwards, so no
        /// text is re-encoded; the raw ToString setting still comes from Overides.
        /// </summary>
        public JDynArray(JDynArray dynArray) : this(dynArray.getBytes())
        {
            setEncodingString(dynArray.GetEncodingString());
        }

        public  virtual string GetEncodingString()
        {
            return _encodingName;
        }

        /// <summary>
        /// Clearing _encoding makes getEncoding look up the new name, and clearing stringRepr drops
        /// text decoded with the old one; the stored bytes stay unchanged.
        /// </summary>
        public void setEncodingString(String encodingName)
        {
            _encodingName = encodingName;
            _encoding = null;
            stringRepr = null;
        }

        protected  virtual System.Text.Encoding getEncoding()
        {
            if (_encoding == null)
            {
                _encoding = com.jalrovex.framework.io.JalrovexEncoding.GetEncoding(_encodingName);
            }
            return _encoding;
        }

        /// <summary>
        /// The mark character depends on the encoding: the Unicode form with
        /// JalrovexPrivateUseEncoding, otherwise the internal mark byte as a char. VM and SVM
        /// choose in the same way.
        /// </summary>
        public virtual char AM
        {
            get { return (getEncoding() is com.jalrovex.framework.io.JalrovexPrivateUseEncoding) ? JalrovexConstants.AM_UNICODE : (char)JalrovexConstants.AM_INTERNAL; }
        }


        public virtual char VM
        {
            get { return (getEncoding() is com.jalrovex.framework.io.JalrovexPrivateUseEncoding) ? JalrovexConstants.VM_UNICODE : (char)JalrovexConstants.VM_INTERNAL; }
        }


        public virtual char SVM
        {
            get { return (getEncoding() is com.jalrovex.framework.io.JalrovexPrivateUseEncoding) ? JalrovexConstants.SVM_UNICODE : (char)JalrovexConstants.SVM_INTERNAL; }
        }


        /// <summary>
        /// Copies the first _length bytes, so padding is never returned. Stream Position is moved
        /// by this and every other read or write, and no method depends on its value between calls.
        /// </summary>
        public virtual byte[] getBytes()
        {
            byte[] b = new byte[_length];
            _dynArray.Position = 0;
            _dynArray.Read(b, 0, b.Length);
            return b;
        }

        /// <summary>
        /// The result is cached in stringRepr, so every mutator must null it. In raw mode the data,
        /// without the padding after it, is decoded.
        /// </summary>
        public override string ToString()
        {
            if (stringRepr != null) return stringRepr;
            if (_rawToString)
            {
                byte[] b = new byte[_length];
                _dynArray.Position = 0;
                _dynArray.Read(b, 0, b.Length);
                stringRepr = getEncoding().GetString(b);
                return stringRepr;
            }

            // One attribute holding values P and Q renders as "<1><1,1>P<1,2>Q"; a single value
            // gets no "<n,v>" tag, a single sub-value gets no "<n,v,s>" tag, and empty content
            // renders "". Each count and get call resets the cursor, so the nested loops do not
            // disturb one another.
            System.Text.StringBuilder result = new System.Text.StringBuilder();

            for (int attrCount = 1; attrCount <= NumberOfAttributes; attrCount++)
            {
                result.Append("<" + attrCount + ">");

                for (int valueCount = 1; valueCount <= getNumberOfValues(attrCount); valueCount++)
                {
                    if (getNumberOfValues(attrCount) > 1) result.Append("<" + attrCount + "," + valueCount + ">");
                    for (int subValCount = 1; subValCount <= getNumberOfSubValues(attrCount, valueCount); subValCount++)
                    {
                        if (getNumberOfSubValues(attrCount, valueCount) > 1)
                            result.Append("<" + attrCount + "," + valueCount + "," + subValCount + ">");
                        result.Append(get(attrCount, valueCount, subValCount));
                    }
                }
            }
            return stringRepr = result.ToString();
        }

        public virtual int getNumberOfAttributes()
        {
            resetCursor();
            return dcount(_dynArray, _AM, _startIndex, _endIndex);
        }

        /// <summary>
        /// Attribute 0 leaves the window on the whole content, so value marks in every attribute
        /// are counted; a missing attribute leaves an empty window and gives 0.
        /// </summary>
        public virtual int getNumberOfValues(int attribute)
        {
            resetCursor();
            moveCursorToElement(_AM, attribute);
            return dcount(_dynArray, _VM, _startIndex, _endIndex);
        }

        public virtual int getNumberOfSubValues(int attribute, int value)
        {
            resetCursor();
            moveCursorToElement(_AM, attribute);
            moveCursorToElement(_VM, value);
            return dcount(_dynArray, _SVM, _startIndex, _endIndex);
        }

        /// <summary>
        /// Decodes the whole content each time, with no caching and whatever the raw setting is.
        /// </summary>
        public virtual string get()
        {
            byte[] arrStr = new byte[_length];
            _dynArray.Position = 0;
            _dynArray.Read(arrStr, 0, arrStr.Length);
            return getEncoding().GetString(arrStr);
        }

        /// <summary>
        /// Index 0 at any given level returns null here, while getBytes takes 0 to mean the whole
        /// enclosing element; a missing element decodes to "".
        /// </summary>
        public virtual string get(int attribute)
        {
            if (attribute == 0) return null;
            return getString(attribute, 0, 0);
        }

        public virtual string get(int attribute, int value)
        {
            if (attribute == 0 || value == 0) return null;
            return getString(attribute, value, 0);
        }

        public virtual string get(int attribute, int value, int subvalue)
        {
            if (attribute == 0 || value == 0 || subvalue == 0) return null;
            return getString(attribute, value, subvalue);
        }

        private string getString(int attribute, int value, int subvalue)
        {
            byte[] arrStr = getBytes(attribute, value, subvalue);
            return getEncoding().GetString(arrStr);
        }


        public virtual byte[] getBytes(int attribute)
        {
            return getBytes(attribute, 0, 0);
        }

        public virtual byte[] getBytes(int attribute, int value)
        {
            return getBytes(attribute, value, 0);
        }

        /// <summary>
        /// Writing ^ for the attribute mark and ] for the value mark, "A^B]C^D" with (2, 2) narrows
        /// to attribute 2 at [2,5) "B]C", then to value 2 at [4,5), and returns "C". A level that
        /// does not exist leaves an empty window and an empty array.
        /// </summary>
        public virtual byte[] getBytes(int attribute, int value, int subvalue)
        {
            if (attribute < 0) return EMPTY_ARRAY;
            if (value < 0) return EMPTY_ARRAY;
            if (subvalue < 0) return EMPTY_ARRAY;

            resetCursor();
            moveCursorToElement(_AM, attribute);
            moveCursorToElement(_VM, value);
            moveCursorToElement(_SVM, subvalue);
            byte[] b = new byte[_endIndex - _startIndex];
            if (_startIndex > 0)
            {
                _dynArray.Position = _startIndex;
            }
            else
            {
                _dynArray.Position = 0;
            }
            _dynArray.Read(b, 0, b.Length);
            return b;
        }

        public virtual void delete(int attribute)
        {
            delete(attribute, 0, 0);
        }

        public virtual void delete(int attribute, int value)
        {
            delete(attribute, value, 0);
        }

        /// <summary>
        /// Removes the element with one delimiter beside it: the one that follows, else the one
        /// before. The mark checked is the deepest level given a nonzero index. An element that
        /// isn't there leaves the array as it is. The content is then rebuilt as the prefix before
        /// _startIndex plus the suffix after the offset.
        /// </summary>
        public virtual void delete(int attribute, int value, int subvalue)
        {
            stringRepr = null;
            resetCursor();
            // The && stops at the first level that is missing, and the content is left untouched.
            if (!(moveCursorToElement(_AM, attribute) && moveCursorToElement(_VM, value) && moveCursorToElement(_SVM, subvalue))) return;
            _dynArray.Position = _endIndex;
            // At the end of the stream ReadByte returns -1, which the cast turns into 255, and
            // inside the stream it may read padding, so the _endIndex < _length test follows.
            byte afterMark = (byte) _dynArray.ReadByte();
            byte mark = _AM; //Defaults to attribute mark.
            if (value > 0) mark = _VM; //Change it to value mark.
            if (subvalue > 0) mark = _SVM; //Change it to a sub-value mark.
            // With "A^B^C", delete(2) selects [2,3), finds ^ at 3 and sets offset to 4, giving
            // "A^C"; delete(3) selects [4,5), finds no mark after it, takes the one at 3 and gives
            // "A^B". With all indices 0 the window is the whole content, so everything is removed.
            int offset = _endIndex;
            if ((afterMark == mark) && (_endIndex < _length))
            {
                offset = offset + 1; // + the IndexCursorOffset
            }
            else if (_startIndex > 0 && _dynArray.GetBuffer()[_startIndex - 1] == mark)
            {
                _startIndex--; // the last element takes the delimiter before it
            }
            // The whole stream is copied to tmp first because insertBytes writes over the bytes it
            // would read from. _length and _endIndex are then zeroed, so each insertBytes appends:
            // the prefix first, then the suffix from offset to the old length.
            byte[] leftHandData = new byte[_dynArray.Length];
            _dynArray.Position = 0;
            _dynArray.Read(leftHandData, 0, leftHandData.Length);
            MemoryStream tmp = new MemoryStream(leftHandData);
            tmp.Position = 0;
            int oldLength = _length;
            _dynArray.SetLength(_dynArray.Capacity);
            _dynArray.Position = 0;
            _length = 0;
            _endIndex = 0;
            byte[] b = new byte[_startIndex];
            tmp.Read(b, 0, b.Length);
            insertBytes(b);
            byte[] c = new byte[oldLength - (offset)];

            tmp.Position = offset;
            tmp.Read(c, 0, (oldLength - (offset)));

            insertBytes(c);
        }

        /// <summary>
        /// The string goes to insertBytes(b, attribute); an IOException is caught and the call
        /// returns normally. A null string only clears the cache.
        /// </summary>
        public virtual void insert(String str, int attribute)
        {
            stringRepr = null;
            try
            {
                if (str != null)
                {
                    insertBytes(getEncoding().GetBytes(str), attribute);
                }
            }
            catch (IOException)
            {
            }
        }

        public virtual void insert(String str, int attribute, int value)
        {
            stringRepr = null;
            try
            {
                if (str != null)
                {
                    insertBytes(getEncoding().GetBytes(str), attribute, value);
                }
            }
            catch (IOException)
            {
            }
        }

        public virtual void insert(String str, int attribute, int value, int subvalue)
        {
            stringRepr = null;
            try
            {
                if (str != null)
                {
                    insertBytes(getEncoding().GetBytes(str), attribute, value, subvalue);
                }
            }
            catch (IOException)
            {
            }
        }

        /// <summary>
        /// insertElement leaves an empty window where the new attribute belongs, and insertBytes
        /// writes b into it.
        /// </summary>
        public virtual void insertBytes(byte[] b, int attribute)
        {
            stringRepr = null;
            resetCursor();
            insertElement(_AM, attribute);
            insertBytes(b);
        }

        public virtual void insertBytes(byte[] b, int attribute, int value)
        {
            stringRepr = null;
            resetCursor();
            replaceElement(_AM, attribute); // This is required to move the cursor to the attribute element.
            // With attribute 0 the window stays on the whole content, no value slot is made, and b
            // is appended at the end.
            if (attribute > 0)
            {
                insertElement(_VM, value);
            }
            insertBytes(b);
        }

        public virtual void insertBytes(byte[] b, int attribute, int value, int subvalue)
        {
            stringRepr = null;
            resetCursor();
            replaceElement(_AM, attribute); // This is required to move the cursor to the attribute element.
            if (attribute > 0)
            {
                replaceElement(_VM, value); // This is required to move the cursor to the value element.
            }
            // A sub-value slot is made only when attribute and value are both positive; otherwise
            // b goes at the end of the window selected so far.
            if (attribute > 0 && value > 0)
            {
                insertElement(_SVM, subvalue);
            }
            insertBytes(b);
        }

        /// <summary>
        /// With content "AB" and _endIndex 1, inserting "X" gives "AXB", _length 3 and _endIndex 2,
        /// so a following insert lands after the X; _startIndex is not moved.
        /// </summary>
        public virtual void insertBytes(byte[] newBytes)
        {
            stringRepr = null;

            checkBuffer(newBytes.Length);
            // Holds the tail from _endIndex to _length, saved before the write covers it.
            byte[] b = new byte[_length - _endIndex];

            if (_endIndex > 0)
            {
                _dynArray.Position = _endIndex;
            }
            else
            {
                _dynArray.Position = 0;
            }
            long position = _dynArray.Position;
            _dynArray.Read(b, 0, b.Length);
            // Returns to _endIndex so newBytes go where the tail began and the tail follows right
            // after them.
            _dynArray.Position = position;

            _dynArray.Write(newBytes, 0, newBytes.Length);
            if (b != null)
            {
                _dynArray.Write(b, 0, b.Length);
            }
            _length += newBytes.Length;
            _endIndex += newBytes.Length;
        }


        /// <summary>
        /// An index of 0 replaces the whole enclosing element, and missing elements, skipped ones
        /// included, are created empty first: replace("S", 4) on "A^B" gives "A^B^^S", and a
        /// negative attribute appends a new one.
        /// </summary>
        public virtual void replace(String str, int attribute)
        {
            replace(str, attribute, 0, 0);
        }

        public virtual void replace(String str, int attribute, int value)
        {
            replace(str, attribute, value, 0);
        }

        public virtual void replace(String str, int attribute, int value, int subvalue)
        {
            try
            {
                if (str != null)
                {
                    replaceBytes(getEncoding().GetBytes(str), attribute, value, subvalue);
                }
            }
            catch (IOException)
            {
            }
        }

        protected internal virtual void replaceBytes(byte[] b, int attribute)
        {
            replaceBytes(b, attribute, 0, 0);
        }

        protected internal virtual void replaceBytes(byte[] b, int attribute, int value)
        {
            replaceBytes(b, attribute, value, 0);
        }

        protected internal virtual void replaceBytes(byte[] b, int attribute, int value, int subvalue)
        {
            stringRepr = null;

            resetCursor();
            replaceElement(_AM, attribute);
            replaceElement(_VM, value);
            replaceElement(_SVM, subvalue);
            // This is the old element's size, so checkBuffer is asked only for the growth.
            // Replacing element 2 of "A^B" with "XY" writes at 2 over [2,3), and _length becomes 3
            // + 2 - 1 = 4. When the new bytes are shorter, the old bytes past the new _length stay
            // in the buffer outside the content.
            int lengthTruncatedElement = _endIndex - _startIndex;
            checkBuffer(b.Length - lengthTruncatedElement);
            // The tail after the element is read before the write, which may be longer than the
            // element, covers it.
            byte[] c = new byte[_length - _endIndex];
            if (_endIndex > 0)
            {
                _dynArray.Position = _endIndex;
            }
            else
            {
                _dynArray.Position = 0;
            }
            _dynArray.Read(c, 0, c.Length);
            if (_startIndex > 0)
            {
                _dynArray.Position = _startIndex;
            }
            else
            {
                _dynArray.Position = 0;
            }
            _dynArray.Write(b, 0, b.Length);
            _dynArray.Write(c, 0, c.Length);
            _length = _length + b.Length - lengthTruncatedElement;
            _endIndex = _endIndex + b.Length - lengthTruncatedElement;
        }

        public virtual int count(String token, int attribute)
        {
            return count(token, attribute, 0);
        }


        /// <summary>
        /// Counts one byte value over the whole content; the cast keeps only the low 8 bits of the
        /// int.
        /// </summary>
        public virtual int count(int token)
        {
            return count(_dynArray, (byte) token, 0, _length);
        }


        /// <summary>
        /// Counts matches of the encoded token over the content, overlapping ones included, so "aa"
        /// in "aaa" counts 2.
        /// </summary>
        public virtual int count(String token)
        {
            return count(_dynArray, getEncoding().GetBytes(token), 0, _length);
        }


        /// <summary>
        /// Gives the number of fields the token splits the content into: 0 when the content is
        /// empty, otherwise matches plus one, so "a,b,c" split at ',' gives 3.
        /// </summary>
        public virtual int dcount(int token)
        {
            return dcount(_dynArray, (byte) token, 0, _length);
        }


        public virtual int dcount(String token)
        {
            return dcount(_dynArray, getEncoding().GetBytes(token), 0, _length);
        }

        public virtual int count(String token, int attribute, int value)
        {
            return count(token, attribute, value, 0);
        }

        public virtual int count(String token, int attribute, int value, int subvalue)
        {
            return count(getEncoding().GetBytes(token), attribute, value, subvalue);
        }

        protected internal virtual int count(byte token, int attribute)
        {
            return count(token, attribute, 0);
        }

        protected internal virtual int count(byte token, int attribute, int value)
        {
            return count(token, attribute, value, 0);
        }

        /// <summary>
        /// The window is narrowed level by level; index 0 keeps the enclosing window, and a missing
        /// element leaves an empty window, which gives 0.
        /// </summary>
        protected internal virtual int count(byte token, int attribute, int value, int subvalue)
        {
            resetCursor();
            moveCursorToElement(_AM, attribute);
            moveCursorToElement(_VM, value);
            moveCursorToElement(_SVM, subvalue);
            return count(_dynArray, token, _startIndex, _endIndex);
        }

        protected internal virtual int count(byte[] token, int attribute)
        {
            return count(token, attribute, 0);
        }

        protected internal virtual int count(byte[] token, int attribute, int value)
        {
            return count(token, attribute, value, 0);
        }

        protected internal virtual int count(byte[] token, int attribute, int value, int subvalue)
        {
            resetCursor();
            moveCursorToElement(_AM, attribute);
            moveCursorToElement(_VM, value);
            moveCursorToElement(_SVM, subvalue);
            return count(_dynArray, token, _startIndex, _endIndex);
        }

        /// <summary>
        /// Makes room for a new element at newIndex inside the window and leaves an empty cursor
        /// where its bytes go. On "A^B" with the attribute mark: index 2 inserts a mark at 2
        /// ("A^^B") with the cursor at 2, so data X gives "A^X^B"; index 3 appends one mark and
        /// sets the cursor to 4; index 5 appends three. A negative index appends one mark when the
        /// window is not empty, and an empty window gets no mark for index 1.
        /// </summary>
        protected internal virtual void insertElement(byte token, int newIndex)
        {
            stringRepr = null;

            bool newElementIsEndElement = false;
            var bytes = EMPTY_ARRAY;
            int newPos = _endIndex;
            if (newIndex < 0)
            {
                if (_endIndex - _startIndex > 0)
                {
                    bytes = dups((-1), token);
                }
            }
            else
            {
                // This counts marks, so requiredNumberOfElements equals the number of elements in
                // a non-empty window; the first branch covers 0 and every index that already
                // exists, and larger ones need newIndex - requiredNumberOfElements padding marks.
                int currentNumberOfElements = count(_dynArray, token, _startIndex, _endIndex);
                int requiredNumberOfElements = currentNumberOfElements + 1;
                if (newIndex <= requiredNumberOfElements)
                {
                    if (_endIndex - _startIndex > 0)
                    {
                        bytes = dups((-1), token);
                    }
                    moveCursorToElement(token, newIndex);
                    newPos = _startIndex;
                    // The mark goes in front of the existing element, and the cursor is put back
                    // before it so the data precedes the mark and the old element moves up one
                    // place.
                    newElementIsEndElement = true;
                }
                else
                {
                    int dupCount = (newIndex - requiredNumberOfElements);
                    bytes = dups(dupCount, token);
                }
            }

            if (bytes.Length > 0)
            {
                // insertBytes writes the marks at newPos; afterwards start equals end, which is an
                // empty window.
                _endIndex = newPos;
                insertBytes(bytes);
                if (newElementIsEndElement)
                    _endIndex = newPos;
                else
                    _endIndex = newPos + bytes.Length;
                _startIndex = _endIndex;
            }
        }

        /// <summary>
        /// Selects element newIndex and creates it when it is missing: for an existing index it
        /// only moves the cursor, and for a larger one it appends newIndex - (marks + 1) marks at
        /// the window end with an empty cursor after them. A negative index appends one mark to a
        /// non-empty window. Unlike insertElement, existing elements never move.
        /// </summary>
        protected internal virtual void replaceElement(byte token, int newIndex)
        {
            stringRepr = null;

            var bytes = EMPTY_ARRAY;
            int newPos = _endIndex;
            if (newIndex < 0)
            {
                if (_endIndex - _startIndex > 0)
                {
                    bytes = dups((-1), token);
                }
            }
            else
            {
                int currentNumberOfElements = count(_dynArray, token, _startIndex, _endIndex);
                int requiredNumberOfElements = currentNumberOfElements + 1;
                if (newIndex <= requiredNumberOfElements)
                {
                    moveCursorToElement(token, newIndex);
                }
                else
                {
                    int dupCount = (newIndex - requiredNumberOfElements);
                    bytes = dups(dupCount, token);
                }
            }

            if (bytes.Length > 0)
            {
                _endIndex = newPos;
                insertBytes(bytes);
                _endIndex = newPos + bytes.Length;
                _startIndex = _endIndex;
            }
        }

        /// <summary>
        /// Returns size copies of token, or a single copy when size is negative; a size of 0 gives
        /// an empty array.
        /// </summary>
        protected internal static byte[] dups(int size, byte token)
        {
            var result = EMPTY_ARRAY;
            if (size < 0)
            {
                result = new byte[1];
                result[0] = token;
                return result;
            }
            result = new byte[size];
            for (int i = 0; i < size; i++)
            {
                result[i] = token;
            }
            return result;
        }

        /// <summary>
        /// The window becomes the whole content, so no cursor state from an earlier call carries
        /// over.
        /// </summary>
        protected internal virtual void resetCursor()
        {
            _startIndex = 0;
            _endIndex = _length;
        }

        /// <summary>
        /// The stream grows only when _length plus newDataLength exceeds its capacity, and the
        /// capacity rounded down to a multiple of 64 is added: capacity 256, _length 250 and 10 new
        /// bytes give a length of 516.
        /// </summary>
        private void checkBuffer(int newDataLength)
        {
            if (newDataLength + _length > _dynArray.Capacity)
            {
                int wholeBufferIncrements = _dynArray.Capacity/BUFFER_INCREMENT;
                wholeBufferIncrements *= BUFFER_INCREMENT;
                _dynArray.SetLength(newDataLength + _length + wholeBufferIncrements);
            }
        }


        /// <summary>
        /// Narrows the current window. Element n ends at the nth mark, or at the window end when
        /// exactly n-1 marks exist, and it starts after the mark before it or at the window start.
        /// With fewer than n-1 marks the window collapses to empty at its end and false is
        /// returned. An index of 0 or less leaves the window alone and returns true. On "A^B^C",
        /// element 3 has no third mark but a second at 3, so it gives [4,5), while element 4 gives
        /// false.
        /// </summary>
        protected internal virtual bool moveCursorToElement(byte token, int element)
        {
            if (element > 0)
            {
                int prevEndIndex = _endIndex;
                _endIndex = index(_dynArray, token, element, _startIndex, _endIndex);
                if (_endIndex < 0)
                {
                    _endIndex = prevEndIndex;
                    // Element 1 always exists; for a higher one, this check tells whether it is
                    // the last element (n-1 marks present) or does not exist.
                    if (element > 1 && index(_dynArray, token, --element, _startIndex, _endIndex) == -1)
                    {
                        _startIndex = _endIndex;
                        return false;
                    }
                }
                _startIndex = lastIndex(_dynArray, token, _startIndex, _endIndex) + 1;
            }
            return true;
        }


        /// <summary>
        /// Returns the position of the nth token in [startIndex, endIndex), the first one for a
        /// negative nth, startIndex for nth 0, and -1 when there are fewer.
        /// </summary>
        public static int index(MemoryStream bArray, byte token, int nth, int startIndex, int endIndex)
        {
            if (nth == 0)
            {
                return startIndex;
            }
            else
            {
                int index = -1, count = 0;
                byte[] arr = bArray.GetBuffer();
                for (int i = startIndex; i < endIndex; i++)
                {
                    if (arr[i] == token)
                    {
                        count++;
                        if (nth < 0 || count >= nth)
                        {
                            index = i;
                            break;
                        }
                    }
                }
                return index;
            }
        }

        /// <summary>
        /// The same contract holds for a multi-byte token, giving where the nth match starts;
        /// matches may overlap because the scan moves one byte after each one. For a nonzero nth, a
        /// window shorter than the token gives -1.
        /// </summary>
        public static int index(MemoryStream bArray, byte[] token, int nth, int startIndex, int endIndex)
        {
            // handle default case first.
            if (nth == 0)
            {
                return startIndex;
            }

            int index = -1;
            int tokenLength = token.Length;
            if ((endIndex - startIndex) < tokenLength)
                return -1;

            int tokenIndex = 0;
            int pos = startIndex;
            int matches = 0;
            int lastStart = endIndex - tokenLength + 1;

            byte[] arr = bArray.GetBuffer();
            while (pos < lastStart && index == -1)
            {
                while (tokenIndex < tokenLength && pos < (endIndex - tokenLength + 1))
                {
                    for (tokenIndex = 0; tokenIndex < tokenLength && (arr[pos + tokenIndex]) == token[tokenIndex];
                        tokenIndex++)
                        ;
                    if (tokenIndex < tokenLength)
                    {
                        pos += 1;
                    }
                    else if (tokenIndex == tokenLength)
                    {
                        matches += 1;
                        if (nth < 0 || matches >= nth)
                        {
                            index = pos;
                            break;
                        }
                        pos += 1;
                        tokenIndex = 0;
                    }
                }
            }
            return index;
        }

        /// <summary>
        /// Scans backward from fromIndex - 1 and returns the last token position at or above
        /// minIndex, or minIndex - 1 when there is none (-1 when minIndex is 0); callers add 1 to
        /// get an element start. On "A^B" with minIndex 0 and fromIndex 3 it returns 1.
        /// </summary>
        protected internal static int lastIndex(MemoryStream bArray, byte token, int minIndex, int fromIndex)
        {
            byte[] arr = bArray.GetBuffer();
            while (fromIndex-- > 0 && !(fromIndex < (minIndex)) && !(arr[fromIndex] == token))
            {
            }
            return fromIndex;
        }

        protected internal static int count(MemoryStream bArray, byte token, int startIndex, int endIndex)
        {
            int count = 0;
            byte[] arr = bArray.GetBuffer();
            for (int i = startIndex; i < endIndex; i++)
            {
                if (arr[i] == token) count++;
            }
            return count;
        }

        /// <summary>
        /// Each search restarts one byte after the previous match, so overlapping matches are
        /// counted.
        /// </summary>
        protected internal static int count(MemoryStream bArray, byte[] token, int startIndex, int endIndex)
        {
            int count = 0;
            int pos = startIndex;
            while ((pos = index(bArray, token, 1, pos, endIndex)) >= 0)
            {
                count += 1;
                pos++;
            }
            return count;
        }

        protected internal static int dcount(MemoryStream bArray, byte token, int startIndex, int endIndex)
        {
            int result = count(bArray, token, startIndex, endIndex);
            if (endIndex - startIndex > 0)
            {
                result++;
            }
            return result;
        }

        protected internal static int dcount(MemoryStream bArray, byte[] token, int startIndex, int endIndex)
        {
            int result = count(bArray, token, startIndex, endIndex);
            if (endIndex - startIndex > 0)
            {
                result++;
            }
            return result;
        }

        /// <summary>
        /// Compares ToString results, so equality follows the rendering in use (raw decoded text or
        /// the tagged form) and the encoding, not the raw bytes; GetHashCode hashes the same
        /// string, so equal arrays hash alike.
        /// </summary>
        public override bool Equals(Object other)
        {
            if (other == null) return false;
            if (other is JDynArray)
            {
                return ToString().Equals(((JDynArray) other).ToString()); //Compare String Values.
            }
            return false;
        }

        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }


        //Serialization Methods.

        public virtual void writeObject(com.jalrovex.framework.io.JalroVexObjectWriter writer, int version)
        {
        }

        public virtual void readObject(com.jalrovex.framework.io.JalroVexObjectReader reader, int version)
        {
        }


        /// <summary>
        /// Adds one to every byte from 248 to 254 and leaves 255 alone, across the whole stream
        /// including bytes past _length; the cache is cleared only when something changed.
        /// </summary>
        public virtual void Raise()
        {
            byte[] oldData = new byte[_dynArray.Length];
            _dynArray.Position = 0;
            _dynArray.Read(oldData, 0, oldData.Length);
            bool isDirty = false;
            for (int i = 0; i < oldData.Length; i++)
            {
                byte b = oldData[i];
                if (b >= 248 && b < 255)
                {
                    oldData[i] = (byte) (b + 1);
                    isDirty = true;
                }
            }
            if (isDirty)
            {
                _dynArray.Position = 0;
                _dynArray.Write(oldData, 0, oldData.Length);
                stringRepr = null;
            }
        }

        /// <summary>
        /// Subtracts one from every byte from 249 to 255, so a byte Raise moved returns to its
        /// value, while a 255 that was already there becomes 254.
        /// </summary>
        public virtual void Lower()
        {
            byte[] oldData = new byte[_dynArray.Length];
            _dynArray.Position = 0;
            _dynArray.Read(oldData, 0, oldData.Length);
            bool isDirty = false;
            for (int i = 0; i < oldData.Length; i++)
            {
                byte b = oldData[i];
                if (b > 248)
                {
                    oldData[i] = (byte) (b - 1);
                    isDirty = true;
                }
            }
            if (isDirty)
            {
                _dynArray.Position = 0;
                _dynArray.Write(oldData, 0, oldData.Length);
                stringRepr = null;
            }
        }
    }
}
