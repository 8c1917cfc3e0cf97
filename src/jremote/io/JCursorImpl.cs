using com.jalrovex.jremote;
using com.jalrovex.jremote.protocol;

namespace com.jalrovex.jremote.io
{
	/// <summary>
	/// A select list whose current record can be replaced and written back to the server. Only the
	/// Record setter marks the cursor as modified.
	/// </summary>
	public class JCursorImpl : JSelectListImpl, JCursor
	{
		/// <summary>Gets/sets the record that the JCursorImpl points to.</summary>
		public virtual JDynArray Record
		{
			get
			{
				return data.Record;
			}
			
			set
			{
				this.data.Record = value;
				// This flag is the only thing that makes update() and close() send the record.
				// Changing data.Record directly does not set it.
				this.isModified = true;
			}
			
		}
		private bool isModified = false;
		
		public JCursorImpl(AbstractJRemoteConnection connection, JSelectListProt data)
            : base(connection, data)
		{
		}
		
		public override bool next()
		{
			// All four navigation methods pass true to the base implementation.
			return base.next(true);
		}
		
        public override bool previous()
        {
            return base.previous(true);
        }
		

        public override bool hasNext()
        {
            return base.hasNext(true);
        }
        public override bool hasPrevious()
        {
            return base.hasPrevious(true);
        }
		
		/// <summary>Closes the currently opened JCursor object.</summary>
		public override void  close()
		{
			// Pending changes are committed before the base close runs, so the commit request goes
			// out while the list is still open. The list is closed even when the commit fails.
			try
			{
				if (isModified)
				{
					this.update();
				}
			}
			finally
			{
				base.close();
			}
		}
		
		/// <summary>Updates the record that this JCursor object currently points to.
		/// 
		/// This method should be called only if the Record has been modified.
		/// 
		/// You can set the Record property of a JCursor object and then call this
		/// update method to apply the changes to the actual select list.
		/// 
		/// <code>
		/// JRemote jremote = new JRemote("localhost", 5994, "developer", "developer");
		/// JCursor cursor = jremote.select("MY_FILE");
		/// JDynArray dynArray = new JDynArray();
		/// dynArray.Add(1, "This is first attribute");
		/// dynArray.Add(2, "This is second attribute");
		/// cursor.Record = dynArray;
		/// cursor.update();
		/// </code>
		/// </summary>
		public virtual void  update()
		{
			// Does nothing when there is no connection or the record was never set.
			if (connection != null && this.isModified)
			{
				JSelectListProt selectList = new JSelectListProt(this.data, true);
				JRemoteRequest request = new SelectListCommitRequest(selectList);
				
				JediResponse response = (JediResponse) connection.sendWaitForResponse(request);
				int responseStatus = response.Status;
				
				// Any status other than 1 counts as failure.
				if (responseStatus != 1)
				{
					throw new JRemoteException("An error has ocurred while applying the changes to the select list.");
				}
				this.isModified = false;
			}
		}
	}
}
