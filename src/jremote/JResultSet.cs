/*
 * Row iteration: next() advances, getRow() returns the current row.
 */
namespace com.jalrovex.jremote
{
	public interface JResultSet
	{
		bool next();

		JDynArray getRow();
	}
}
