using com.jalrovex.framework.io;
using com.jalrovex.jremote.io;
using com.jalrovex.jremote.protocol;

namespace com.jalrovex.jremote
{
	/// <summary>
	/// Reply to an execute. Type code 302. Its body is the select list that the command made (id
	/// -1 when it made none), offered as a list of keys and as a cursor over their records.
	/// JConnectionImpl hands both its connection.
	/// </summary>
	public class JExecuteResults : JRemoteResponse
	{
		private JSelectListImpl returnList;
		private JCursorImpl cursor;

		public virtual JSelectList ReturnList
		{
			get
			{
				return returnList;
			}
		}

		public virtual JCursor Cursor
		{
			get
			{
				return cursor;
			}
		}

		public override int Type()
		{
			return TYPE.RemoteExecuteResponse;
		}

		public override void writeObject(JalroVexObjectWriter writer, int version)
		{
		}

		public override void readObject(JalroVexObjectReader reader, int version)
		{
			// The cursor walks its own copy of the list, so moving one leaves the other in place.
			JSelectListProt list = (JSelectListProt) reader.readObject();
			returnList = new JSelectListImpl(null, list);
			cursor = new JCursorImpl(null, new JSelectListProt(list, false));
		}
	}
}
