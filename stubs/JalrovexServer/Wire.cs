// Stand-in for the Jalrovex database server, not the server itself: the wire format as the
// library's own writer and reader use it. Requests are read by walking their self-describing
// fields; replies are written with the library's StreamJalroVexObjectWriter.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using com.jalrovex.framework.io;
using com.jalrovex.jremote;
using JDynArray = com.jalrovex.jremote.JDynArray;

namespace com.jalrovex.standin
{
	/// <summary>
	/// One object read from the wire: its type, version and fields in order. A field is an int, a
	/// string, a JDynArray, a byte array, another Node or null.
	/// </summary>
	public class Node
	{
		public int Type;
		public int Version;
		public List<object> Fields = new List<object>();

		public int Int(int i)
		{
			return (int) Fields[i];
		}

		public string Str(int i)
		{
			object o = Fields[i];
			return (o is JDynArray) ? ((JDynArray) o).get(1) : (string) o;
		}
	}

	/// <summary>
	/// A reply built from its fields: an int goes out with writeInt, anything else with
	/// writeObject.
	/// </summary>
	public class Reply : JalroVexSerializable
	{
		private int type;
		private int version;
		private object[] fields;

		public Reply(int type, int version, params object[] fields)
		{
			this.type = type;
			this.version = version;
			this.fields = fields;
		}

		public int Type()
		{
			return type;
		}

		public int Version()
		{
			return version;
		}

		public void writeObject(JalroVexObjectWriter writer, int version)
		{
			foreach (object field in fields)
			{
				if (field is int) writer.writeInt((int) field);
				else writer.writeObject(field);
			}
		}

		public void readObject(JalroVexObjectReader reader, int version)
		{
		}

		public static Reply Error(string message)
		{
			return new Reply(TYPE.Error, 0, new Reply(TYPE.SQLError, 0, "HY", "000", message));
		}

		public static Reply Jedi(int status, JDynArray data = null, object selectList = null)
		{
			return new Reply(TYPE.JediResponse, 0, status, data, selectList);
		}

		/// <summary>
		/// A select list as JSelectListProt reads it: id, keys, and the records when given.
		/// </summary>
		public static Reply SelectList(int id, IList<string> keys = null, IList<byte[]> records = null)
		{
			List<object> f = new List<object> { id };
			if (id >= 0)
			{
				f.Add(keys.Count);
				f.AddRange(keys);
				f.Add(records != null ? 1 : 0);
				if (records != null)
				{
					f.Add(records.Count);
					foreach (byte[] r in records) f.Add(new JDynArray(r));
					f.Add(0);
				}
			}
			return new Reply(TYPE.SelectList, 1, f.ToArray());
		}
	}

	/// <summary>
	/// Reads framed requests from a connection's stream. A request sent gzip'd marks the
	/// connection as compressed, and its replies are gzip'd from then on.
	/// </summary>
	public class Wire
	{
		private Stream stream;
		private BinaryStreamUnpacker input;
		private BinaryStreamUnpacker buffer;
		public bool Compressed;

		public Wire(Stream stream)
		{
			this.stream = stream;
			this.input = new BinaryStreamUnpacker(stream);
		}

		public Node read()
		{
			byte[] frame = input.inU8(input.inU32());
			if (frame.Length == 0) throw new EndOfStreamException();
			if (frame.Length > 5 && Encoding.ASCII.GetString(frame, 1, 4) == "GZIP")
			{
				Compressed = true;
				byte[] zipped = new byte[frame.Length - 6];
				Array.Copy(frame, 5, zipped, 0, zipped.Length);
				byte[] plain = new GZipCompressor().uncompress(zipped);
				frame = new byte[plain.Length + 2];
				Array.Copy(plain, 0, frame, 1, plain.Length);
			}
			buffer = new BinaryStreamUnpacker(new MemoryStream(frame, 1, frame.Length - 1));
			return (Node) readField((char) buffer.inU8());
		}

		public void write(Reply reply)
		{
			new StreamJalroVexObjectWriter(stream, Compressed, 0).writeRootObject(reply);
		}

		private object readField(char ch)
		{
			switch (ch)
			{
				case 'I':
					return buffer.inU32();
				case 's':
					string s = buffer.inString();
					buffer.inU8();
					return s;
				case 'b':
					byte[] b = buffer.inU8(buffer.inU32());
					buffer.inU8();
					return b;
				case 'j':
					buffer.inU8();
					JDynArray j = new JDynArray(buffer.inU8(buffer.inU32()));
					buffer.inU8();
					buffer.inU8();
					return j;
				case 'L':
					buffer.inU8();
					int type = buffer.inU32();
					if (type == TYPE.Null)
					{
						buffer.inU8();
						return null;
					}
					Node node = new Node { Type = type };
					buffer.inU8();
					node.Version = buffer.inU32();
					for (char c = (char) buffer.inU8(); c != ';'; c = (char) buffer.inU8())
					{
						node.Fields.Add(readField(c));
					}
					return node;
				default:
					throw new IOException("Unexpected character " + ch);
			}
		}
	}
}
