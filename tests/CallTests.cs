/*
 * Exercises the connection's server-side operations against the server that ServerTest provides:
 * subroutine and function calls, terminal input during a call, common values, conversions and
 * account switching. Most tests take their connection from connect(). The input test builds one by
 * hand so it can feed canned input lines and capture what is printed. parameters() turns strings
 * into a parameter list in the order given.
 */
using System.IO;
using System.Text;
using com.jalrovex.jremote;
using com.jalrovex.jremote.io;
using com.jalrovex.jremote.protocol;
using Xunit;

namespace com.jalrovex.tests
{
	/// <summary>Calls, input, common, conversions, accounts.</summary>
	public class CallTests : ServerTest
	{
		private static JSubroutineParameters parameters(params string[] values)
		{
			JSubroutineParameters p = new JSubroutineParameters();
			foreach (string value in values) p.add(new JDynArray(value));
			return p;
		}

		[Fact]
		public void callReturnsTheParametersAfterTheCall()
		{
			JConnection connection = connect();
			// CONCAT fills the third parameter, so the returned list holds both inputs unchanged
			// and then "abcd".
			JSubroutineParameters result = connection.call("CONCAT", parameters("ab", "cd", ""));
			Assert.Equal(new string[] { "ab", "cd", "abcd" }, new string[] { result.get(0).get(), result.get(1).get(), result.get(2).get() });
			Assert.Throws<JSubroutineNotFoundException>(() => connection.call("NOWHERE", parameters("x")));
			Assert.Throws<JSubroutineNotFoundException>(() => connection.call(null, parameters("x")));
		}

		[Fact]
		public void funcReturnsTheResult()
		{
			JConnection connection = connect();
			// func gets only the two inputs and hands the result back as its own value, not in a
			// third parameter.
			Assert.Equal("abcd", connection.func("CONCAT", parameters("ab", "cd")).get());
			Assert.Throws<JSubroutineNotFoundException>(() => connection.func("NOWHERE", parameters("x")));
			JSubroutineParameters plain = parameters("ab", "cd", "");
			// The request is built only for its effect on plain: with false as its last argument,
			// it must leave the caller's three parameters in place.
			new CallSubroutineRequest("CONCAT", plain, false);
			Assert.Equal(3, plain.Count);
		}

		[Fact]
		public void callReadsALineFromTheConnectionsInput()
		{
			AbstractJRemoteConnection socket = new JRemoteSocketConnection("127.0.0.1", Server.Port);
			socket.authenticate(USER, PASSWORD);
			MemoryStream output = new MemoryStream();
			// The interceptor wraps the authenticated socket with two lines of input and a stream
			// that collects what the server prints, so each ASK below takes the next line.
			JConnection connection = new JConnectionImpl(new InterceptorConnection(socket, new MemoryStream(Encoding.UTF8.GetBytes("Ada\nBob\n")), output));
			Assert.Equal("Ada", connection.call("ASK", parameters("Name? ", "")).get(1).get());
			Assert.Equal("Bob", connection.call("ASK", parameters("Name? ", "")).get(1).get());
			Assert.Contains("Name? ", Encoding.UTF8.GetString(output.ToArray()));

			Assert.Throws<JRemoteException>(() => connect().call("ASK", parameters("Name? ", "")));
		}

		[Fact]
		public void commonHoldsWhatTheConnectionSet()
		{
			JConnection connection = connect();
			connection.call("SET.COMMON", parameters("TOTAL", "42"));
			Assert.Equal("42", connection.getCommon("TOTAL").get());
			Assert.Equal("", connection.getCommon("NEVER").get());
		}

		[Fact]
		public void conversionsGoBothWays()
		{
			JConnection connection = connect();
			Assert.Equal("31 DEC 1967", connection.oconv("0", "D"));
			Assert.Equal("0", connection.iconv("31 DEC 1967", "D"));
			Assert.Equal("ABC", connection.oconv("abc", "MCU"));
			Assert.Equal("abc", connection.iconv("ABC", "MCL"));
			Assert.Equal("aBc", connection.oconv("aBc", "XYZ"));
		}

		[Fact]
		public void switchAccountMovesOnlyWithTheRightLogin()
		{
			Directory.CreateDirectory(Path.Combine(DataDir, "SALES", "ORDERS"));
			JConnection connection = connect();
			// ORDERS exists only under SALES, so it cannot be opened until the switch succeeds.
			Assert.Null(connection.open("ORDERS"));
			Assert.False(connection.switchAccount(USER, "SALES", "wrong"));
			Assert.False(connection.switchAccount(USER, "NOWHERE", PASSWORD));
			Assert.True(connection.switchAccount(USER, "SALES", PASSWORD));
			Assert.NotNull(connection.open("ORDERS"));
			Assert.Throws<JRemoteException>(() => connection.switchAccount(USER, null, PASSWORD));
		}
	}
}
