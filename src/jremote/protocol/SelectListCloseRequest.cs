using System;
using com.jalrovex.framework.io;

namespace com.jalrovex.jremote.protocol
{
	
	/// <summary>
	/// Tells the server to close a select list by its id. Type code 232.
	/// </summary>
	public class SelectListCloseRequest:JRemoteRequest
	{
		public virtual int SelectListId
		{
			get
			{
				return selectListId;
			}
			
		}
		/// <summary>
		/// Stays -1 when no id is given. That value is sent as is.
		/// </summary>
		private int selectListId = - 1;
		
		public override int Type()
		{
			return TYPE.SelectListCloseRequest;
		}
		
		public override int Version()
		{
			return 0;
		}

        /// <summary>Instantiates a new <see cref="com.jalrovex.jremote.protocol.SelectListCloseRequest" /> object.</summary>
		public SelectListCloseRequest()
		{
		}
		
        /// <summary>Instantiates a new <see cref="com.jalrovex.jremote.protocol.SelectListCloseRequest" /> object.</summary>
		/// <param name="selectListId">The select list ID, returned by <see cref="com.jalrovex.jremote.JRemote#select(System.string)" />.</param>
		public SelectListCloseRequest(int selectListId)
		{
			this.selectListId = selectListId;
		}

		public override void writeObject(JalroVexObjectWriter writer, int version)
		{
			// Only the id is sent.
			writer.writeInt(selectListId);
        }

		public override void readObject(JalroVexObjectReader reader, int version)
		{
        }
    }
}
