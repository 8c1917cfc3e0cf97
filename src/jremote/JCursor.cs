namespace com.jalrovex.jremote
{
	/// <summary>
	/// A cursor over the content of a J/Server file. Allowing the caller to move through the file.
	/// All reads from this class will not automatically lock the record.
	/// If the cursor is used when the file is locked an error will occur. This cursor has no concept of an index file.
	/// </summary>
	/// <seealso cref= JSelectList
	/// @since 4.0 </seealso>
	public interface JCursor : JSelectList
	{
		/// <summary>
		/// Get the current record.
		/// </summary>
		/// <returns> the current record. </returns>
		JDynArray Record
		{
			// Record can be read and replaced; update writes back whatever it currently holds.
			get;
			set;
		}


		/// <summary>
		/// Write back the current record to J/Server. The record is unlocked.
		/// </summary>
		void update();
	}
}
