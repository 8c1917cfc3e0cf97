/*
 * Tests select lists, cursors, command execution and statements over five keys. FetchSize 2 makes
 * reading cross several blocks (2, 2, 1). Key order from a plain select is not assumed, so keys
 * are sorted before comparison, except after SSELECT. Command output goes to a MemoryStream
 * through TerminalOutputWriter so the count text can be checked.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using com.jalrovex.jremote;
using com.jalrovex.jremote.io;
using com.jalrovex.jremote.protocol;
using Xunit;

namespace com.jalrovex.tests
{
	/// <summary>Select lists, cursors, commands and statements.</summary>
	public class SelectListTests : ServerTest
	{
		private static readonly string[] KEYS = { "A", "B", "C", "D", "E" };

		[Fact]
		public void selectWalksEveryKeyAcrossBlocks()
		{
			JSelectList list = createFile(connect(), "F", KEYS).select();
			list.FetchSize = 2;
			List<string> keys = new List<string>();
			while (list.next())
			{
				keys.Add(list.Key);
				// Position is 1-based and equals the number of keys read so far.
				Assert.Equal(keys.Count, list.Position);
			}
			Assert.Equal(KEYS, keys.OrderBy(k => k));
			Assert.False(list.hasNext());

			// From position 5, two steps back give 3. goToPosition clamps past the end to the last
			// key (8 gives key 5) and 0 to the first key. A second close throws.
			Assert.True(list.previous());
			Assert.True(list.previous());
			Assert.Equal(3, list.Position);
			Assert.Equal(keys[2], list.Key);
			Assert.True(list.hasPrevious());
			list.goToPosition(1);
			Assert.Equal(keys[0], list.Key);
			Assert.False(list.previous());
			list.goToPosition(4);
			Assert.Equal(keys[3], list.Key);
			list.goToPosition(KEYS.Length + 3);
			Assert.Equal(keys[4], list.Key);
			list.goToPosition(0);
			Assert.Equal(keys[0], list.Key);
			list.close();
			Assert.Throws<JRemoteException>(() => list.close());
		}

		[Fact]
		public void foreachGivesEveryKeyOnce()
		{
			JFile file = createFile(connect(), "F", KEYS);
			JSelectList list = file.select();
			list.FetchSize = 2;
			List<string> keys = new List<string>();
			foreach (string key in list) keys.Add(key);
			Assert.Equal(KEYS, keys.OrderBy(k => k));
			list = file.select();
			Server.Stop();
			// Enumerating a list after the server stops throws rather than ending quietly.
			Assert.Throws<JRemoteException>(() => { foreach (string key in list) keys.Add(key); });
		}

		[Fact]
		public void cursorReadsAndWritesBackRecords()
		{
			JFile file = createFile(connect(), "F", "A", "B", "C");
			JCursor cursor = file.getCursor();
			cursor.FetchSize = 2;
			Assert.True(cursor.next());
			Assert.Equal(cursor.Key, cursor.Record.get(2));
			// A record assigned to the cursor is written back by update, by moving on with next,
			// or by close.
			cursor.Record = new JDynArray("updated");
			cursor.update();
			Assert.Equal("updated", file.read(cursor.Key).get());
			Assert.True(cursor.next());
			cursor.Record = new JDynArray("moved on");
			string key = cursor.Key;
			Assert.True(cursor.next());
			Assert.Equal("moved on", file.read(key).get());
			cursor.Record = new JDynArray("closed");
			cursor.close();
			Assert.Equal("closed", file.read(cursor.Key).get());
		}

		[Fact]
		public void callersListCountsFromOneAndLimitsCommandsAndStatements()
		{
			JConnection connection = connect();
			createFile(connection, "F", KEYS);
			// Z is not in the file: positions still count from 1, and COUNT and LIST see only B
			// and D.
			JSelectList list = connection.createSelectList(new JDynArray("B" + AM + "D" + AM + "Z"));
			Assert.True(list.next());
			Assert.Equal(1, list.Position);
			Assert.True(list.next());
			Assert.Equal("D", list.Key);
			Assert.Equal(2, list.Position);
			// A JSelectListImpl built straight on a JSelectListProt, with null as the first
			// argument, also starts at position 1.
			JSelectListImpl given = new JSelectListImpl(null, new JSelectListProt(new JDynArray("A" + AM + "B")));
			Assert.True(given.next());
			Assert.Equal(1, given.Position);

			MemoryStream output = new MemoryStream();
			connection.TerminalOutputWriter = new StreamWriter(output);
			connection.execute("COUNT F", list);
			Assert.Contains("2 Records counted", System.Text.Encoding.UTF8.GetString(output.ToArray()));

			JResultSet rows = connection.createStatement().execute("LIST F", list);
			Assert.True(rows.next());
			Assert.Equal("B", rows.getRow().get(1));
			Assert.True(rows.next());
			Assert.Equal("D", rows.getRow().get(1));
			Assert.False(rows.next());
		}

		[Fact]
		public void executeWritesOutputAndReturnsItsList()
		{
			JConnection connection = connect();
			MemoryStream output = new MemoryStream();
			connection.TerminalOutputWriter = new StreamWriter(output);
			connection.execute("CREATE-FILE F");
			JFile file = connection.open("F");
			Assert.NotNull(file);
			foreach (string key in new string[] { "C", "A", "B" }) file.write(key, new JDynArray("rec" + AM + key));
			connection.execute("COUNT F");
			Assert.Contains("3 Records counted", System.Text.Encoding.UTF8.GetString(output.ToArray()));

			JSelectList sorted = connection.execute("SSELECT F").ReturnList;
			sorted.FetchSize = 2;
			List<string> keys = new List<string>();
			foreach (string key in sorted) keys.Add(key);
			Assert.Equal(new string[] { "A", "B", "C" }, keys);

			// SSELECT returns its keys sorted, and SELECT gives a cursor whose record attribute 2
			// is the key.
			JCursor cursor = connection.execute("SELECT F").Cursor;
			Assert.True(cursor.next());
			Assert.Equal(cursor.Key, cursor.Record.get(2));

			// The list is taken before D is written, so COUNT with it still gives 3. SetLength(0)
			// drops earlier output so only this count is matched.
			JSelectList selected = file.select();
			file.write("D", new JDynArray("after the select"));
			output.SetLength(0);
			connection.execute("COUNT F", selected);
			Assert.Contains("3 Records counted", System.Text.Encoding.UTF8.GetString(output.ToArray()));
			Assert.Throws<JRemoteException>(() => connection.execute(null));
			// A null command and an unknown verb both throw.
			Assert.Throws<JRemoteException>(() => connection.execute("DANCE F"));
		}

		[Fact]
		public void statementFetchesEveryRowInBlocks()
		{
			JConnection connection = connect();
			createFile(connection, "F", KEYS);
			createFile(connection, "G", "X");
			JStatement statement = connection.createStatement();
			statement.setFetchSize(2);
			JResultSet rows = statement.execute("LIST F");
			List<string> keys = new List<string>();
			while (rows.next())
			{
				// Each LIST row holds the key in field 1 and the record's attributes after it
				// ("rec", then the key).
				Assert.Equal("rec", rows.getRow().get(2));
				Assert.Equal(rows.getRow().get(1), rows.getRow().get(3));
				keys.Add(rows.getRow().get(1));
			}
			Assert.Equal(KEYS, keys.OrderBy(k => k));

			// Two commands go in one JDynArray. The first row is not checked, the second carries
			// X, and there is no third.
			rows = statement.execute(new JDynArray("SELECT G" + AM + "LIST G"));
			Assert.True(rows.next());
			Assert.True(rows.next());
			Assert.Equal("X", rows.getRow().get(1));
			Assert.False(rows.next());
		}
	}
}
