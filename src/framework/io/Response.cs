using System;
namespace com.jalrovex.framework.io
{

	abstract public class Response : JalroVexSerializable
	{
		abstract public int Type();
		abstract public int Version();
		abstract public void readObject(JalroVexObjectReader param1, int param2);
		abstract public void writeObject(JalroVexObjectWriter param1, int param2);
	}
}
