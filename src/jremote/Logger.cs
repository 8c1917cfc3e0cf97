/*
 * Logger whose log methods do nothing; subclasses override them to record messages.
 */
using System;

namespace com.jalrovex.jremote {

	public class Logger
	{
		public Logger() {
			
		}
		public virtual void  log(int level, System.String message)
		{			
		}
		public virtual void  log(int level, System.String message, System.Exception e)
		{			
		}
	}
}
