/*
 * Contract to compress a byte array and to reverse it.
 */
namespace com.jalrovex.framework.io
{
	/// <summary>
	/// Compressor
	/// </summary>
    public interface Compressor
    {

        byte[] compress(byte[] data);

        byte[] uncompress(byte[] data);
    }
}
