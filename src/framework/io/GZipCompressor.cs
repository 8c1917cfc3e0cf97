/*
 * Compresses and expands byte arrays in the gzip format, working wholly in memory.
 */
using System.IO;
namespace com.jalrovex.framework.io
{
    public class GZipCompressor : Compressor
    {
        public byte[] compress(byte[] data)
        {
            MemoryStream msOut = new MemoryStream();
            Stream ms = new System.IO.Compression.GZipStream(msOut, System.IO.Compression.CompressionMode.Compress);
            ms.Write(data, 0, data.Length);
            // Closing the GZipStream writes the last compressed block and the gzip trailer into
            // msOut; ToArray still works after msOut is closed along with it.
            ms.Close();
            return msOut.ToArray();
        }

        public byte[] uncompress(byte[] data)
        {
            MemoryStream ms = new MemoryStream(data);

            using Stream gs = new System.IO.Compression.GZipStream(ms, System.IO.Compression.CompressionMode.Decompress);

            MemoryStream outBuf = new MemoryStream();
            byte[] tmp = new byte[10240];

            int bytesRead;
            // Copies in chunks of up to 10240 bytes until Read returns 0.
            while ((bytesRead = gs.Read(tmp, 0, tmp.Length)) > 0)
            {
                outBuf.Write(tmp, 0, bytesRead);
            }
            return outBuf.ToArray();
        }
    }
}
