/*
 * Tests JFile operations against the per-test server: opening, record write, read and delete,
 * locks held across two connections, clearing, and transactions. Records come from createFile,
 * whose attribute 2 is the key.
 */
using System.Threading;
using System.Threading.Tasks;
using com.jalrovex.jremote;
using Xunit;

namespace com.jalrovex.tests
{
	/// <summary>Files, records, locks, clearing and transactions.</summary>
	public class FileTests : ServerTest
	{
		[Fact]
		public void opensAnExistingFileOnly()
		{
			JConnection connection = connect();
			createFile(connection, "CUSTOMERS");
			Assert.NotNull(connection.open("CUSTOMERS"));
			Assert.Null(connection.open("MISSING"));
			// A null name throws, unlike a missing file, which gives null.
			Assert.Throws<JRemoteException>(() => connection.open(null));
		}

		[Fact]
		public void writesReadsTestsAndDeletesRecords()
		{
			JFile file = createFile(connect(), "F");
			// A non-ASCII key must round-trip too. A second delete returns false, and reading a
			// deleted key throws.
			foreach (string key in new string[] { "K1", "Café" })
			{
				Assert.True(file.write(key, new JDynArray("name" + AM + key)));
				Assert.True(file.exists(key));
				Assert.Equal(key, file.read(key).get(2));
				Assert.True(file.delete(key));
				Assert.False(file.exists(key));
				Assert.False(file.delete(key));
				Assert.Throws<JRecordNotFoundException>(() => file.read(key));
			}
			file.close();
		}

		[Fact]
		public void lockedRecordsWaitOrRefuseAnotherConnection()
		{
			JFile a = createFile(connect(), "F", "K", "L");
			JFile b = connect().open("F");
			Assert.Equal("K", a.readU("K", false).get(2));
			Assert.Throws<JRecordLockedException>(() => b.readU("K", false));
			Assert.Throws<JRecordLockedException>(() => b.writeU("K", new JDynArray("b"), false));
			// hasLock reports a lock held by another connection: b sees a's lock, while a does not
			// see its own.
			Assert.True(b.hasLock("K"));
			Assert.False(a.hasLock("K"));

			// A waiting readU blocks; it is still unfinished after 300 ms and completes once a
			// releases K.
			Task<JDynArray> waiting = Task.Run(() => b.readU("K", true));
			Thread.Sleep(300);
			Assert.False(waiting.IsCompleted);
			Assert.True(a.releaseLock("K"));
			Assert.Equal("K", waiting.Result.get(2));
			Assert.True(b.writeU("K", new JDynArray("by b"), false));
			Assert.True(a.hasLock("K"));
			Assert.True(b.releaseLock("K"));

			a.readU("K", false);
			// releaseLocks returns true when it freed something and false when nothing was held.
			// An empty key throws.
			a.writeU("L", new JDynArray("by a"), true);
			Assert.True(a.releaseLocks());
			Assert.False(b.hasLock("K"));
			Assert.False(b.hasLock("L"));
			Assert.False(a.releaseLocks());
			Assert.Throws<JRemoteException>(() => a.releaseLock(""));
		}

		[Fact]
		public void clearEmptiesTheFile()
		{
			JFile file = createFile(connect(), "F", "K1", "K2");
			Assert.True(file.clear());
			Assert.False(file.exists("K1"));
			Assert.False(file.exists("K2"));
		}

		[Fact]
		public void rollbackUndoesAndCommitKeeps()
		{
			JConnection connection = connect();
			JFile file = createFile(connection, "F", "K");
			connection.begin();
			file.write("K", new JDynArray("changed"));
			file.write("NEW", new JDynArray("new"));
			// Rollback undoes both the change and the new record, while commit keeps the change.
			connection.rollback();
			Assert.Equal("K", file.read("K").get(2));
			Assert.False(file.exists("NEW"));

			connection.begin();
			file.write("K", new JDynArray("changed"));
			connection.commit();
			Assert.Equal("changed", file.read("K").get());
		}
	}
}
