/*
 * Base for requests sent to the remote side: each subclass supplies its type code, format version
 * and its own write and read steps.
 */
using System;
using com.jalrovex.framework.io;

namespace com.jalrovex.jremote.protocol
{
    public abstract class JRemoteRequest : JalroVexSerializable
    {
        public abstract int Type();
        public abstract int Version();
        public abstract void writeObject(JalroVexObjectWriter writer, int version);
        public abstract void readObject(JalroVexObjectReader reader, int version);
    }
}
