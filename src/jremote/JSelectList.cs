using System;
using System.Collections;

namespace com.jalrovex.jremote
{
	/// <summary>
	/// A wrapper around the J/Client select list mechanism.
	/// </summary>
	/// <seealso cref= JCursor
	/// @since 4.0
	/// </seealso>

	public interface JSelectList : IEnumerable
	{
		/// <summary>
		/// Gets the current select list key.
		/// </summary>
		/// <returns> current select list key
		/// 
		/// @since 4.7.0 </returns>
		String Key
		{
			// Read-only. Movement goes through next, previous and goToPosition, or through foreach
			// via IEnumerable.
			get;
		}

		/// <summary>
		/// Define how many rows of a select list to fetch. 0 means do not limit.
		/// </summary>
		/// <returns> how many rows to fetch </returns>
		int FetchSize
		{
			get;
			set;
		}

		/// <summary>
		/// Advance to the next element.
		/// </summary>
		/// <returns> if an element was found </returns>
		bool next();
		/// <summary>
		/// Are there more element forward from the current position.
		/// </summary>
		/// <returns> if there are more elements </returns>
		bool hasNext();

		/// <summary>
		/// Go to the previous element.
		/// </summary>
		/// <returns> if an element was found. </returns>
		bool previous();

		/// <summary>
		/// Are there more element backward from the current position.
		/// </summary>
		/// <returns> if there are more elements </returns>
		bool hasPrevious();

		/// <summary>
		/// Get the current position
		/// </summary>
		/// <returns> the current position or 0 to indicate no element could be found </returns>
		int Position
		{
			// Positions start at 1: JFile.select points to goToPosition(1) for the first element,
			// and 0 here means there is no current element.
			get;
		}

		/// <summary>
		/// Move to the given position in the select list.
		/// </summary>
		/// <param name="targetPos"> target position to move to </param>
		void goToPosition(int targetPos);

		/// <summary>
		/// Close any open J/Client resources.
		/// </summary>
		void close();
	}
}
