/*
 * Connects to one server with the host, port, user and password given on the command line. It then
 * uses that single connection to create the CUSTOMERS file, write two records and read one back,
 * walk the file's keys, call CONCAT and format the server's date. Finally it closes the
 * connection.
 */
using System;
using com.jalrovex.framework;
using com.jalrovex.jremote;

namespace com.jalrovex.example
{
	/// <summary>
	/// Connects, makes a file, writes and reads records, selects the keys, calls a subroutine and
	/// prints the server's date. Arguments: host port user password.
	/// </summary>
	public class Program
	{
		public static void Main(string[] args)
		{
			if (args.Length != 4)
			{
				Console.WriteLine("Usage: Example host port user password");
				return;
			}
			DefaultJConnectionFactory factory = new DefaultJConnectionFactory();
			factory.Host = args[0];
			factory.Port = int.Parse(args[1]);
			JConnection connection = factory.getConnection(args[2], args[3]);

			connection.execute("CREATE-FILE CUSTOMERS");
			JFile file = connection.open("CUSTOMERS");
			// The AM separator splits the text into attributes, so attribute 1 is the name and
			// attribute 2 the city when the record is read back below.
			file.write("1", new JDynArray("Ada Lovelace" + JalrovexConstants.AM + "London"));
			file.write("2", new JDynArray("Alan Turing" + JalrovexConstants.AM + "Manchester"));
			JDynArray record = file.read("1");
			Console.WriteLine("Record 1: " + record + " (name " + record.get(1) + ", city " + record.get(2) + ")");

			JSelectList list = file.select();
			while (list.next())
			{
				Console.WriteLine("Key " + list.Position + ": " + list.Key);
			}
			list.close();

			JSubroutineParameters parameters = new JSubroutineParameters();
			parameters.add(new JDynArray("Hello, "));
			parameters.add(new JDynArray("world"));
			// The empty third parameter is the slot that CONCAT fills, read back at index 2
			// because parameters count from 0.
			parameters.add(new JDynArray());
			Console.WriteLine("CONCAT: " + connection.call("CONCAT", parameters).get(2).get());

			Console.WriteLine("Server date: " + connection.oconv(connection.date().ToString(), "D"));
			connection.close();
		}
	}
}
