using System;
using com.jalrovex.jremote;

namespace com.jalrovex.framework.io
{
	/// <summary>
	/// @deprecated please use com.jalrovex.jremote.JDynArray or com.jalrovex.jremote.JDynArrayEnh
	/// </summary>
	[Obsolete("please use com.jalrovex.jremote.JDynArray or com.jalrovex.jremote.JDynArrayEnh")]
	public class JDynArray : com.jalrovex.jremote.JDynArray
	{
		/// <summary>
		/// Adds nothing: every constructor passes straight through to
		/// com.jalrovex.jremote.JDynArray.
		/// </summary>
		public JDynArray() { }

		public JDynArray(byte[] dynArray) : base(dynArray) { }

		public JDynArray(String strElement) : base(strElement) { }
	}

}
