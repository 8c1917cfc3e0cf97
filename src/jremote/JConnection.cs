using System.IO;
using com.jalrovex.jremote;

namespace com.jalrovex.jremote
{
	/// <summary>
	/// Connection options. Create one with a {@code JConnectionFactory}.
	/// </summary>
	/// <seealso cref= DefaultJConnectionFactory
	/// @since 2.0.0 </seealso>
	public interface JConnection
	{
		/// <summary>
		/// Writer that receives the terminal output of the connection.
		/// </summary>
		StreamWriter TerminalOutputWriter
		{
			// Write-only. DefaultJConnectionFactory sets it to standard output only on the user
			// and password path, not on the account path.
			set;
		}

		/// <summary>
		/// {@inheritDoc}
		/// </summary>
		bool switchAccount(string user, string account, string password);

		/// <summary>
		/// {@inheritDoc}
		/// </summary>
		void close();

		/// <summary>
		/// {@inheritDoc}
		/// </summary>
		JFile open(string fileName);

		/// <summary>
		/// {@inheritDoc}
		/// </summary>
		JSubroutineParameters call(string subroutineName, JSubroutineParameters parameters);

		/// <summary>
		/// {@inheritDoc}
		/// </summary>
		JDynArray func(string subroutineName, JSubroutineParameters parameters);

		/// <summary>
		/// {@inheritDoc}
		/// </summary>
		JExecuteResults execute(string command);

		/// <summary>
		/// {@inheritDoc}
		/// </summary>
		JExecuteResults execute(string command, JSelectList selectList);

		/// <summary>
		/// {@inheritDoc}
		/// </summary>
		void begin();

		/// <summary>
		/// {@inheritDoc}
		/// </summary>
		void commit();

		/// <summary>
		/// {@inheritDoc}
		/// </summary>
		void rollback();

		/// <summary>
		/// {@inheritDoc}
		/// </summary>
		int date();

		/// <summary>
		/// {@inheritDoc}
		/// </summary>
		int time();

		/// <summary>
		/// {@inheritDoc}
		/// </summary>
		JDynArray getCommon(string name);

		/// <summary>
		/// {@inheritDoc}
		/// </summary>
		string iconv(string data, string conversion);

		/// <summary>
		/// {@inheritDoc}
		/// </summary>
		string oconv(string data, string conversion);

		/// <summary>
		/// {@inheritDoc}
		/// </summary>
		JStatement createStatement();

		/// <summary>
		/// {@inheritDoc}
		/// </summary>
		string monitoring(string command);

		/// <summary>
		/// {@inheritDoc}
		/// </summary>
		JSelectList createSelectList(JDynArray jd);

	}
}
