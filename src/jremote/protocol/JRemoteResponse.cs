/*
 * Base for jRemote responses; each reports version 0 unless it overrides Version.
 */
using System;
using com.jalrovex.framework.io;
namespace com.jalrovex.jremote.protocol
{
	
	public abstract class JRemoteResponse:Response
	{

		override public int Version()
		{
			return 0;
		}
	}
}
