using System;
using com.jalrovex.jremote;

namespace com.jalrovex.jremote
{
	
	/// <summary> Exception that indicates that a subroutine wasn't found when
	/// it's trying to be executed by JalroVex JRemote.
	/// 
	/// </summary>
	/// <seealso cref="com.jalrovex.jremote.JRemote#executeSubroutine(String, JDynArray)">
	/// </seealso>
	[Serializable]
	public class JSubroutineNotFoundException:JRemoteException
	{
		/// <summary>
		/// Only a message constructor exists, so every throw site supplies its own text.
		/// </summary>
		public JSubroutineNotFoundException(System.String msg):base(msg)
		{
		}
	}
}
