/*
 * Write side of serialisation: ints, objects and a root object, then close.
 */
using System;

namespace com.jalrovex.framework.io
{
	/// <summary>
	/// JalroVex object Writer
	/// </summary>
    public interface JalroVexObjectWriter
    {
        void writeInt(int i);

        void writeRootObject(Object obj);

        void writeObject(Object obj);

        void close();
    }
}
