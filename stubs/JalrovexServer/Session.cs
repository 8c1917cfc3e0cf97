// Stand-in for the Jalrovex database server, not the server itself: one connection's requests and
// the replies that the library reads for them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using com.jalrovex.framework;
using com.jalrovex.framework.io;
using com.jalrovex.jremote;
using JDynArray = com.jalrovex.jremote.JDynArray;

namespace com.jalrovex.standin
{
	public class Session
	{
		private const string FUNCTION_MARKER = "@call_to_function@";
		private static readonly DateTime DAY_ZERO = new DateTime(1967, 12, 31);

		/// <summary>A server-side select list: its file, its keys and the block last fetched.</summary>
		private class ServerList
		{
			public string File;
			public List<string> Keys;
			public int Start;
			public int End;
		}

		/// <summary>A request that came while a call waited for a line of input.</summary>
		private class AbandonedCall : Exception
		{
			public Node Request;
		}

		internal readonly TcpClient Client;
		private JalrovexServer server;
		private Wire wire;
		private string account;
		private List<KeyValuePair<string, string>> properties = new List<KeyValuePair<string, string>>();
		private Dictionary<string, byte[]> undo;
		private Dictionary<int, ServerList> lists = new Dictionary<int, ServerList>();
		private Dictionary<int, Queue<JDynArray>> statements = new Dictionary<int, Queue<JDynArray>>();
		private Dictionary<string, JDynArray> commons = new Dictionary<string, JDynArray>();
		private int lastId;

		public Session(JalrovexServer server, TcpClient client, Stream stream)
		{
			this.server = server;
			this.Client = client;
			this.wire = new Wire(stream);
		}

		public void run()
		{
			Node request = wire.read();
			while (true)
			{
				try
				{
					wire.write(dispatch(request));
					request = wire.read();
				}
				catch (AbandonedCall a)
				{
					request = a.Request;
				}
			}
		}

		/// <summary>Releases the connection's locks and rolls back its open transaction.</summary>
		public void end()
		{
			lock (server.Sync)
			{
				if (undo != null) rollback();
				foreach (string path in server.Locks.Where(l => l.Value == this).Select(l => l.Key).ToList())
				{
					server.Locks.Remove(path);
				}
				server.Sessions.Remove(this);
				Monitor.PulseAll(server.Sync);
			}
		}

		private Reply dispatch(Node r)
		{
			try
			{
				if (account == null && r.Type != TYPE.AuthenticationRequest) return Reply.Error("Not logged in");
				switch (r.Type)
				{
					case TYPE.AuthenticationRequest: return authenticate((Node) r.Fields[0], r.Version == 0);
					case TYPE.DateTimeRequest:
						DateTime now = DateTime.Now;
						return new Reply(TYPE.DateTimeResponse, 0, (int) (now.Date - DAY_ZERO).TotalDays, (int) now.TimeOfDay.TotalSeconds);
					case TYPE.SetPropertiesRequest:
						for (int i = 1; i + 1 < r.Fields.Count; i += 2)
						{
							properties.Add(new KeyValuePair<string, string>(r.Str(i), r.Str(i + 1)));
						}
						return new Reply(TYPE.SetPropertiesResponse, 0, properties.Count);
					case TYPE.OpenFileRequest: return Reply.Jedi(Directory.Exists(filePath(r.Str(0))) ? 1 : 0);
					case TYPE.ReadRecordRequest: return readRecord(r.Int(0), r.Str(1), r.Str(2));
					case TYPE.WriteRecordRequest: return writeRecord(r.Int(0), r.Str(1), r.Str(2), (JDynArray) r.Fields[3]);
					case TYPE.DeleteRecordRequest:
						lock (server.Sync) return Reply.Jedi(store(recordPath(r.Str(0), r.Str(1)), null) ? 1 : 0);
					case TYPE.ExistsRecordRequest: return Reply.Jedi(File.Exists(recordPath(r.Str(0), r.Str(1))) ? 1 : 0);
					case TYPE.ClearFileRequest:
						lock (server.Sync)
						{
							foreach (string key in fileKeys(r.Str(0))) store(recordPath(r.Str(0), key), null);
						}
						return Reply.Jedi(1);
					case TYPE.ReleaseRecordLockRequest: return recordLock(r.Int(0), r.Str(1), r.Str(2));
					case TYPE.BeginTransactionRequest:
						lock (server.Sync) undo = new Dictionary<string, byte[]>();
						return new Reply(TYPE.TransactionResponse, 0);
					case TYPE.CommitTransactionRequest:
						undo = null;
						return new Reply(TYPE.TransactionResponse, 0);
					case TYPE.RollbackTransactionRequest:
						lock (server.Sync) rollback();
						return new Reply(TYPE.TransactionResponse, 0);
					case TYPE.SelectFileRequest:
						lists[++lastId] = new ServerList { File = r.Str(0), Keys = fileKeys(r.Str(0)) };
						return Reply.Jedi(1, null, Reply.SelectList(lastId, new string[0]));
					case TYPE.SelectListFetchRequest: return fetch(r.Int(0), r.Int(1), r.Int(2), r.Int(3) == 1, (Node) r.Fields[4]);
					case TYPE.SelectListCommitRequest:
						Node list = (Node) r.Fields[0];
						commitUpdates(list.Int(0), list);
						return Reply.Jedi(1);
					case TYPE.SelectListCloseRequest:
						return Reply.Jedi((r.Int(0) == 0 || lists.Remove(r.Int(0))) ? 1 : 0);
					case TYPE.RemoteExecuteRequest: return execute(r.Str(0), activeKeys((Node) r.Fields[1]));
					case TYPE.StatementExecuteQueryRequest: return executeQuery((JDynArray) r.Fields[0], activeKeys((Node) r.Fields[1]));
					case TYPE.StatementFetchRequest:
						JSubroutineParameters rows = new JSubroutineParameters();
						Queue<JDynArray> pending = statements[r.Int(0)];
						while (pending.Count > 0 && (r.Int(1) <= 0 || rows.Count < r.Int(1))) rows.add(pending.Dequeue());
						return new Reply(TYPE.StatementFetchResponse, 0, 1, rows);
					case TYPE.RemoteSubroutineRequest: return call(r.Str(0), (Node) r.Fields[1]);
					case TYPE.ReadCommonRequest:
						JDynArray common;
						return new Reply(TYPE.ReadCommonResponse, 0, commons.TryGetValue(r.Str(0), out common) ? common : new JDynArray());
					case TYPE.ConvRequest: return new Reply(TYPE.ConvResponse, 0, convert(r.Int(0) == 1, r.Str(1), r.Str(2)));
					case TYPE.MonitoringRequest: return monitoring(r.Str(0));
					case TYPE.SwitchAccountRequest:
						bool switched = server.login(r.Str(0), r.Str(2)) && r.Str(1) != "" && Directory.Exists(server.accountDir(r.Str(1)));
						if (switched) account = r.Str(1);
						return new Reply(TYPE.SwitchAccountResponse, 0, switched ? 1 : 0);
					default: return Reply.Error("Unknown request " + r.Type);
				}
			}
			catch (AbandonedCall)
			{
				throw;
			}
			catch (Exception e) when (!(e is SocketException))
			{
				return Reply.Error(e.Message);
			}
		}

		private Reply authenticate(Node credentials, bool withAccount)
		{
			string user = credentials.Str(0);
			string target = withAccount ? credentials.Str(1) : server.Account;
			string password = credentials.Str(withAccount ? 2 : 1);
			if (!server.login(user, password)) return Reply.Error("Wrong user or password");
			if (string.IsNullOrEmpty(target) || !Directory.Exists(server.accountDir(target))) return Reply.Error("Unknown account " + target);
			account = target;
			return new Reply(TYPE.OKResponse, 0, "OK");
		}

		private string filePath(string file)
		{
			if (string.IsNullOrEmpty(file)) throw new IOException("No file name");
			return Path.Combine(server.accountDir(account), file);
		}

		private string recordPath(string file, string key)
		{
			if (string.IsNullOrEmpty(key)) throw new IOException("Invalid record key");
			if (!Directory.Exists(filePath(file))) throw new IOException("File " + file + " not found");
			return Path.Combine(filePath(file), key);
		}

		private List<string> fileKeys(string file)
		{
			return Directory.GetFiles(filePath(file)).Select(Path.GetFileName).ToList();
		}

		/// <summary>
		/// Writes a record, or deletes it for null, keeping what was there for a rollback. Returns
		/// whether the record was there before.
		/// </summary>
		private bool store(string path, byte[] record)
		{
			bool existed = File.Exists(path);
			if (undo != null && !undo.ContainsKey(path)) undo[path] = existed ? File.ReadAllBytes(path) : null;
			if (record != null) File.WriteAllBytes(path, record);
			else if (existed) File.Delete(path);
			return existed;
		}

		private void rollback()
		{
			if (undo == null) return;
			Dictionary<string, byte[]> changes = undo;
			undo = null;
			foreach (KeyValuePair<string, byte[]> change in changes) store(change.Key, change.Value);
		}

		/// <summary>
		/// Takes the record's lock for this connection: false when another holds it and the caller
		/// won't wait.
		/// </summary>
		private bool takeLock(string path, bool wait)
		{
			Session owner;
			while (server.Locks.TryGetValue(path, out owner) && owner != this)
			{
				if (!wait) return false;
				Monitor.Wait(server.Sync);
			}
			server.Locks[path] = this;
			return true;
		}

		private Reply readRecord(int mode, string file, string key)
		{
			lock (server.Sync)
			{
				string path = recordPath(file, key);
				if (mode != 1 && !takeLock(path, mode == 2)) return Reply.Jedi(2);
				if (!File.Exists(path)) return Reply.Jedi(0);
				return Reply.Jedi(1, new JDynArray(File.ReadAllBytes(path)));
			}
		}

		private Reply writeRecord(int mode, string file, string key, JDynArray record)
		{
			lock (server.Sync)
			{
				string path = recordPath(file, key);
				if (mode != 1 && !takeLock(path, mode == 2)) return Reply.Jedi(2);
				store(path, record.getBytes());
				Session owner;
				if (mode == 1 && server.Locks.TryGetValue(path, out owner) && owner == this)
				{
					server.Locks.Remove(path);
					Monitor.PulseAll(server.Sync);
				}
				return Reply.Jedi(1);
			}
		}

		/// <summary>Mode 1 asks whether another connection holds the lock; mode 2 releases.</summary>
		private Reply recordLock(int mode, string file, string key)
		{
			lock (server.Sync)
			{
				if (mode == 1)
				{
					Session owner;
					return Reply.Jedi(server.Locks.TryGetValue(recordPath(file, key), out owner) && owner != this ? 1 : 0);
				}
				string prefix = filePath(file) + Path.DirectorySeparatorChar;
				List<string> mine = server.Locks.Where(l => l.Value == this && (key == "" ? l.Key.StartsWith(prefix) : l.Key == recordPath(file, key))).Select(l => l.Key).ToList();
				foreach (string path in mine) server.Locks.Remove(path);
				Monitor.PulseAll(server.Sync);
				return Reply.Jedi(mine.Count > 0 ? 1 : 0);
			}
		}

		/// <summary>
		/// The keys of the list sent with a request: a server list by its id, a caller's list (id
		/// 0) by its keys, none for -1.
		/// </summary>
		private List<string> activeKeys(Node list)
		{
			if (list == null || list.Int(0) < 0) return null;
			if (list.Int(0) > 0) return lists[list.Int(0)].Keys;
			return Enumerable.Range(0, list.Int(1)).Select(i => list.Str(2 + i)).ToList();
		}

		/// <summary>Writes the records that the list sent marks as updated to the list's file.</summary>
		private void commitUpdates(int id, Node list)
		{
			ServerList target;
			if (list == null || !lists.TryGetValue(id, out target) || list.Int(2 + list.Int(1)) != 1) return;
			int keys = list.Int(1), records = list.Int(3 + keys), first = 4 + keys;
			lock (server.Sync)
			{
				for (int u = 0; u < list.Int(first + records); u++)
				{
					int position = list.Int(first + records + 1 + u);
					store(recordPath(target.File, list.Str(1 + position)), ((JDynArray) list.Fields[first + position - 1]).getBytes());
				}
			}
		}

		private Reply fetch(int id, int direction, int size, bool withRecords, Node modified)
		{
			commitUpdates(id, modified);
			ServerList list;
			Reply none = new Reply(TYPE.SelectListFetchResponse, 0, (object) null);
			if (!lists.TryGetValue(id, out list)) return none;
			if (direction == 1)
			{
				if (list.End >= list.Keys.Count) return none;
				list.Start = list.End;
				list.End = size > 0 ? Math.Min(list.Keys.Count, list.End + size) : list.Keys.Count;
			}
			else
			{
				if (list.Start <= 0) return none;
				list.End = list.Start;
				list.Start = size > 0 ? Math.Max(0, list.Start - size) : 0;
			}
			List<string> keys = list.Keys.GetRange(list.Start, list.End - list.Start);
			List<byte[]> records = null;
			if (withRecords)
			{
				lock (server.Sync)
				{
					records = keys.Select(k => recordPath(list.File, k)).Select(p => File.Exists(p) ? File.ReadAllBytes(p) : new byte[0]).ToList();
				}
			}
			return new Reply(TYPE.SelectListFetchResponse, 0, Reply.SelectList(id, keys, records));
		}

		private void output(string text)
		{
			wire.write(new Reply(TYPE.InputOutputResponse, 0, 2, new JDynArray(text)));
		}

		/// <summary>The file's keys, or only those of the active list.</summary>
		private List<string> selectKeys(string file, List<string> active)
		{
			List<string> keys = fileKeys(file);
			return active == null ? keys : active.Where(keys.Contains).ToList();
		}

		private Reply execute(string command, List<string> active)
		{
			string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			string verb = words.Length > 0 ? words[0] : "";
			string file = words.Length > 1 ? words[1] : null;
			int id = -1;
			switch (verb)
			{
				case "CREATE-FILE":
					Directory.CreateDirectory(filePath(file));
					output("File " + file + " created\n");
					break;
				case "SELECT":
				case "SSELECT":
					List<string> keys = selectKeys(file, active);
					if (verb == "SSELECT") keys.Sort(StringComparer.Ordinal);
					lists[id = ++lastId] = new ServerList { File = file, Keys = keys };
					output(keys.Count + " Records selected\n");
					break;
				case "COUNT":
					output(selectKeys(file, active).Count + " Records counted\n");
					break;
				default:
					return Reply.Error("Unknown verb " + verb);
			}
			return new Reply(TYPE.RemoteExecuteResponse, 0, Reply.SelectList(id, new string[0]));
		}

		/// <summary>Each attribute is a query, SELECT file or LIST file: a row a key, then its record.</summary>
		private Reply executeQuery(JDynArray queries, List<string> active)
		{
			Queue<JDynArray> rows = new Queue<JDynArray>();
			for (int q = 1; q <= queries.getNumberOfAttributes(); q++)
			{
				string[] words = queries.get(q).Split(' ', StringSplitOptions.RemoveEmptyEntries);
				if (words.Length != 2 || (words[0] != "SELECT" && words[0] != "LIST")) return Reply.Error("Unknown query " + queries.get(q));
				foreach (string key in selectKeys(words[1], active))
				{
					JDynArray row = new JDynArray(File.ReadAllBytes(recordPath(words[1], key)));
					row.insert(key, 1);
					rows.Enqueue(row);
				}
			}
			statements[++lastId] = rows;
			return Reply.Jedi(lastId);
		}

		/// <summary>
		/// CONCAT(a, b, result), SET.COMMON(name, value) and ASK(prompt, answer). A function's
		/// marker, the last parameter, takes the result.
		/// </summary>
		private Reply call(string name, Node parameters)
		{
			JSubroutineParameters p = new JSubroutineParameters();
			for (int i = 0; i < parameters.Int(0); i++) p.add((JDynArray) parameters.Fields[3 + 3 * i]);
			if (p.Count > 0 && p.get(p.Count - 1).get() == FUNCTION_MARKER) p[p.Count - 1] = new JDynArray();
			while (p.Count < 3) p.add(new JDynArray());
			switch (name)
			{
				case "CONCAT":
					p[2] = new JDynArray(p.get(0).get() + p.get(1).get());
					break;
				case "SET.COMMON":
					commons[p.get(0).get()] = p.get(1);
					break;
				case "ASK":
					output(p.get(0).get());
					wire.write(new Reply(TYPE.InputOutputResponse, 0, 1, new JDynArray()));
					Node answer = wire.read();
					if (answer.Type != TYPE.RemoteInputRequest) throw new AbandonedCall { Request = answer };
					p[1] = new JDynArray(answer.Str(0) ?? "");
					break;
				default:
					return new Reply(TYPE.SubroutineResponse, 0, 1, p);
			}
			return new Reply(TYPE.SubroutineResponse, 0, 0, p);
		}

		/// <summary>D (day number and 14 DEC 2026), MCU and MCL; any other code leaves the data.</summary>
		private static string convert(bool input, string data, string code)
		{
			switch (code)
			{
				case "D":
					DateTime date;
					int day;
					if (input && DateTime.TryParseExact(data, "dd MMM yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
						return ((int) (date - DAY_ZERO).TotalDays).ToString();
					if (!input && int.TryParse(data, out day))
						return DAY_ZERO.AddDays(day).ToString("dd MMM yyyy", CultureInfo.InvariantCulture).ToUpperInvariant();
					return data;
				case "MCU": return data.ToUpperInvariant();
				case "MCL": return data.ToLowerInvariant();
				default: return data;
			}
		}

		private Reply monitoring(string command)
		{
			string answer;
			lock (server.Sync)
			{
				switch (command)
				{
					case "CONNECTIONS": answer = server.Sessions.Count.ToString(); break;
					case "LOCKS": answer = server.Locks.Count.ToString(); break;
					case "PROPERTIES": answer = string.Join(JalrovexConstants.AM, properties.Select(p => p.Key + "=" + p.Value)); break;
					default: return Reply.Error("Unknown monitoring command " + command);
				}
			}
			return new Reply(TYPE.MonitoringResponse, 0, answer);
		}
	}
}
