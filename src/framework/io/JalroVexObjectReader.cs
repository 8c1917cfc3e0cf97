/*
 * Read side of serialisation: ints, strings, objects and a root JalroVexSerializable, then close.
 */
using System;

namespace com.jalrovex.framework.io
{
	/// <summary>
	/// JalroVex object Reader
	/// </summary>
    public interface JalroVexObjectReader
    {
        int readInt();

        string readString();

        Object readObject();

        JalroVexSerializable readRootObject();

        void close();
    }
}
