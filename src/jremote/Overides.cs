/*
 * Process-wide static settings shared by all callers: a default code page name, "UTF-8" unless
 * changed, and RawJDynArrayToString, false by default.
 */
namespace com.jalrovex.jremote
{
	public class Overides
	{
		private static string default_code_page = "UTF-8";
		private static bool raw_jdynarray_to_string = false;

		public static string DefaultCodePage
		{
			get
			{
				return default_code_page;
			}
			set
			{
				default_code_page = value;
			}
		}

		public static bool RawJDynArrayToString
		{
			get
			{
				return raw_jdynarray_to_string;
			}
			set
			{
				raw_jdynarray_to_string = value;
			}
		}
	}

}
