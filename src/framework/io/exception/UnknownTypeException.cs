/*
 * An IOException that carries the unrecognised integer code in the public code field.
 */
using System;
using System.IO;

namespace com.jalrovex.framework.io.exception
{
	[Serializable]
	public class UnknownTypeException:IOException
	{
		private const long serialVersionUID = -234524523452418708L;
		
		public int code;
		
		public UnknownTypeException(int i)
		{
			this.code = i;
		}
	}
}
