using System;

namespace com.jalrovex.jremote
{
	/// <summary>
	/// A file on J/Server.
	/// </summary>
	/// <seealso cref= JSelectList
	/// @since 2.0.0
	/// </seealso>
	public interface JFile
	{
		/// <summary>
		/// Get a cursor over the file. The cursor provides control to move through the file and
		/// read the records.
		/// </summary>
		/// <returns> a file cursor instance. </returns>
		JCursor getCursor();

		/// <summary>
		/// Does a record exist on J/Server.
		/// </summary>
		/// <param name="recordKey"> the record key. </param>
		/// <returns> if the record exists. </returns>
		bool exists(String recordKey);

		/// <summary>
		/// Read a record from J/Server. No lock will be issued by J/Server
		/// </summary>
		/// <param name="recordKey"> the record key </param>
		/// <returns> the record, if the record doesn't exists null will be returned </returns>
		JDynArray read(String recordKey);

		/// <summary>
		/// Read a record from J/Server in locked mode. An exclusive lock for the record will be issued by J/Server.
		/// JRemoteException will be thrown if the record is already locked by another user.
		/// </summary>
		/// <param name="recordKey">   the record key </param>
		/// <param name="blockedRead"> true for a blocking read, which will wait indefinitely to acquire the file lock, or
		///                      false to return immediately if the file is locked. </param>
		/// <returns> the record, if the record doesn't exists null will be returned </returns>
		JDynArray readU(String recordKey, bool blockedRead);

		/// <summary>
		/// Write a record to J/Server. No lock will be used.
		/// </summary>
		/// <param name="recordKey"> the record key </param>
		/// <param name="record">    the record to write </param>
		bool write(String recordKey, JDynArray record);

		/// <summary>
		/// Write a record to J/Server in locked mode. A lock for the record will be issued by J/Server.
		/// </summary>
		/// <param name="recordKey">    the record key </param>
		/// <param name="record">       the record to write </param>
		/// <param name="blockedWrite"> true for a blocking write, which will wait indefinitely to acquire the file lock, or
		///                       false to return immediately if the file is locked. </param>
		/// <returns> if the lock could not be obtained </returns>
		bool writeU(String recordKey, JDynArray record, bool blockedWrite);

		/// <summary>
		/// Releases any lock acquired using readU, writeU or select. Note this method will not error if no lock
		/// is held.
		/// </summary>
		/// <param name="recordKey"> the record key </param>
		/// <returns> if the lock could not be obtained </returns>
		bool releaseLock(String recordKey);

		/// <summary>
		/// Releases any lock acquired using readU, writeU or select. Note this method will not error if no lock
		/// is held.
		/// </summary>
		/// <returns> if the locks could not be obtained </returns>
		bool releaseLocks();

		/// <summary>
		/// Takes the same record key form as readU, writeU and releaseLock.
		/// </summary>
		bool hasLock(String recordKey);

		/// <summary>
		/// Delete a record from J/Server.
		/// </summary>
		/// <param name="recordKey">   the record key </param>
		bool delete(String recordKey);

		/// <summary>
		/// Close the file and release any locked records. The JConnection instance will automatically
		/// close all open references to files.
		/// </summary>
		void close();

		/// <summary>
		/// Create a select list for a file. The a select list is created and populated, however the file cursor
		/// is not move and lock acquired. To do so call goToPosition(1) the cursor return from this method.
		/// </summary>
		/// <exception cref="JRemoteException"> if the cursor is locked already </exception>
		JSelectList select();

		/// <summary>
		/// Clean the contents of a file and item-lock
		/// </summary>
		/// <exception cref="JRemoteException"> if the item lock on @ID can not be obtained </exception>
		bool clear();
	}
}
