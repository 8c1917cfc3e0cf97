/*
 * An IOException that carries the offending character in the public theChar field.
 */
using System;
using System.IO;

namespace com.jalrovex.framework.io.exception
{
	[Serializable]
	public class UnexpectedCharacterException:IOException
	{
		private const long serialVersionUID = -4772234523456718708L;
		
		public char theChar;
		
		public UnexpectedCharacterException(char c)
		{
			theChar = c;
		}
	}
}
