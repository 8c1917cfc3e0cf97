namespace com.jalrovex.jremote
{
	/// <summary>
	/// Logging levels from OFF (0) to ALL (8), each step more verbose according to its summary.
	/// Keep these values unchanged, because callers compare them as plain ints.
	/// </summary>
	public class Level
	{
		/// <summary> <code>INT OFF</code> - SWITCH OFF CLLENT LOGGING
		/// </summary>
		public const int OFF = 0;
		
		/// <summary> <code>SEVERE</code>  - SERVER ERRORS</summary>
		public const int SEVERE = 1;
		
		/// <summary> <code>WARNING</code> - SERVER WARNINGS</summary>
		public const int WARNING = 2;
		
		/// <summary> <code>INFO</code>    - INFORMATION MESSAGES + SUBROUT TRACE</summary>
		public const int INFO = 3;
		
		/// <summary> <code>CONFIG</code>  - CONFIGURATION MESSAGES + INTERNAL ERR</summary>
		public const int CONFIG = 4;
		
		/// <summary> <code>FINE</code>    - CLIENT SERVER PROTOCOL + EXCEPTION TRACE</summary>
		public const int FINE = 5;
		
		/// <summary> <code>FINER</code>   - CLIENT SERVER PROTOCOL + OBJECT TRACE</summary>
		public const int FINER = 6;
		
		/// <summary> <code>FINEST</code>  - SERVER TRACE, EXTREMELY VERBOSE</summary>
		public const int FINEST = 7;
		
		/// <summary> <code>INT ALL</code> - ON, ALL LOG</summary>
		public const int ALL = 8;
	}
}
