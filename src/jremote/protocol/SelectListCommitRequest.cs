using System;
using com.jalrovex.framework.io;

namespace com.jalrovex.jremote.protocol
{
	
	/// <summary>
	/// Sends a modified select list back to the server, with type code 231 and version 0.
	/// </summary>
	public class SelectListCommitRequest:JRemoteRequest
	{
        /// <summary>Gets the modified select list.</summary>
		public virtual JSelectListProt ModifiedSelectList
		{
			get
			{
				return modifiedSelectList;
			}
			
		}
		/// <summary>
		/// Stays null when the parameterless constructor is used. writeObject passes on whatever is
		/// held here.
		/// </summary>
		private JSelectListProt modifiedSelectList = null;
		
		public override int Type()
		{
			return TYPE.SelectListCommitRequest;
		}
		
		public override int Version()
		{
			return 0;
		}
		
        /// <summary>Instantiates a <see cref="com.jalrovex.jremote.protocol.SelectListCommitRequest" /> instance.</summary>
		public SelectListCommitRequest()
		{
		}
		
        /// <summary>Instantiates a <see cref="com.jalrovex.jremote.protocol.SelectListCommitRequest" /> object.</summary>
		/// <param name="modifiedSelectList">A <see cref="com.jalrovex.jremote.protocol.JSelectListProt" /> object representing the modified select list.</param>
		public SelectListCommitRequest(JSelectListProt modifiedSelectList)
		{
			this.modifiedSelectList = modifiedSelectList;
		}

		public override void writeObject(JalroVexObjectWriter writer, int version)
		{
			// Only the select list is sent. Nothing is read back into this object.
			writer.writeObject(this.modifiedSelectList);
		}

		public override void readObject(JalroVexObjectReader reader, int version)
		{
		}
	}
}
