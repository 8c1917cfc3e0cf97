/*
 * Object reporting a type code and version, serialising itself through writer and reader.
 */
namespace com.jalrovex.framework.io
{
    public interface JalroVexSerializable
    {
        int Type();

        int Version();

        void writeObject(JalroVexObjectWriter writer, int version);

        void readObject(JalroVexObjectReader reader, int version);
    }
}
