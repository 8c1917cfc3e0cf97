/*
 * Declares a statement contract that runs one query string or a JDynArray of queries, each
 * optionally with a JSelectList, returning a JResultSet.
 */
namespace com.jalrovex.jremote
{
    public interface JStatement
    {
        JResultSet execute(string query);
        JResultSet execute(string query, JSelectList selectList);
        JResultSet execute(JDynArray queries);
        JResultSet execute(JDynArray queries, JSelectList selectList);
        /// <summary>
        /// The row count is passed as given, since the interface sets no range for it.
        /// </summary>
        void setFetchSize(int rows);
    }
}
