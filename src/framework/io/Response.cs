/*
 * Base type for response messages: each reports its wire type and version, and reads and writes
 * its own fields.
 */
using System;
namespace com.jalrovex.framework.io
{

	abstract public class Response : JalroVexSerializable
	{
		abstract public int Type();
		abstract public int Version();
		abstract public void readObject(JalroVexObjectReader reader, int version);
		abstract public void writeObject(JalroVexObjectWriter writer, int version);
	}
}
