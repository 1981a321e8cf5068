// Stand-in for the back-office server. It speaks the app's socket protocol on 127.0.0.1 (framing of
// CompactDataTransfer.DataClientBase: int32 length + zlib(header + CompactFormatter data)), gives each
// device serial a stable id, acknowledges messages by GUID, answers ClockSynch_V2, Synchronize
// (rows and changes from data.json) and AskFile (data.json "files"), pushes commands and messages
// typed on the console or written to inbox.txt,
// offers an update (an APK file, "update SERIAL FILE") in the answer to the device's next update request,
// and serves GET outstanding_checklist_damages over HTTP. Usage: BackOffice [port] [httpPort] [dataFile]
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using CompactFormatter;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BackOffice
{
    public class Program
    {
        private const string DevicesFile = "devices.txt", InboxFile = "inbox.txt", LogFile = "backoffice.log";
        private const byte ForcePoll = 0x02;

        private static readonly object _lock = new object();
        private static readonly Dictionary<string, int> _deviceIds = new Dictionary<string, int>();
        private static readonly Dictionary<string, NetworkStream> _connections = new Dictionary<string, NetworkStream>();
        private static readonly Dictionary<string, List<object[]>> _queues = new Dictionary<string, List<object[]>>();
        private static readonly Dictionary<string, int> _clientSyncIds = new Dictionary<string, int>(); // "serial/code" -> syncId
        private static readonly Dictionary<byte, string> _categories = new Dictionary<byte, string>();
        private static readonly Dictionary<string, string> _updates = new Dictionary<string, string>(); // serial -> APK offered
        private static string _dataFile;
        private static DateTime _dataTime;
        private static JObject _data;
        private static StreamWriter _log;

        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 5555;
            int httpPort = args.Length > 1 ? int.Parse(args[1]) : port + 1;
            _dataFile = Path.GetFullPath(args.Length > 2 ? args[2] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data.json"));
            _log = new StreamWriter(LogFile, true) { AutoFlush = true };
            using (StreamReader r = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("Category.cs")))
                foreach (Match m in Regex.Matches(r.ReadToEnd(), "case \"(\\w+)\":\\s*\\{\\s*returnCode = (\\d+);"))
                    _categories[byte.Parse(m.Groups[2].Value)] = m.Groups[1].Value;
            if (File.Exists(DevicesFile))
                foreach (string[] l in File.ReadAllLines(DevicesFile).Select(l => l.Split('\t')).Where(l => l.Length == 2))
                    _deviceIds[l[0]] = int.Parse(l[1]);
            Data();

            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Background(() => { while (true) { TcpClient c = listener.AcceptTcpClient(); Background(() => Serve(c)); } });
            HttpListener http = new HttpListener();
            http.Prefixes.Add("http://127.0.0.1:" + httpPort + "/");
            http.Start();
            Background(() => { while (true) ServeHttp(http.GetContext()); });
            Background(WatchInbox);
            Log("listening on 127.0.0.1:" + port + ", HTTP on 127.0.0.1:" + httpPort + ", data " + _dataFile);
            Log("commands: cmd SERIAL CODE [text]  |  msg SERIAL CATEGORY [json content]  |  update SERIAL APKFILE");

            string line;
            while ((line = Console.ReadLine()) != null)
                Execute(line);
            Thread.Sleep(Timeout.Infinite);
        }

        #region Socket protocol

        private static void Serve(TcpClient tcp)
        {
            NetworkStream stream = tcp.GetStream();
            try
            {
                byte[] length;
                while ((length = ReadFully(stream, 4)) != null)
                {
                    byte[] answer = HandleRequest(Inflate(ReadFully(stream, ToInt(length, 0))), stream);
                    lock (stream) stream.Write(answer, 0, answer.Length);
                }
            }
            catch (Exception ex)
            {
                Log("connection closed: " + ex.Message);
            }
            tcp.Close();
        }

        /// <summary>Reads one request (header of DataClientBase.RequestMessages + object table) and builds the poll answer.</summary>
        private static byte[] HandleRequest(byte[] req, NetworkStream stream)
        {
            int p = 0;
            string serial = Encoding.ASCII.GetString(req, p + 1, req[p]); // FileHelper.GetBytesFromString
            p += 1 + req[p];
            int alreadyReceived = -1;
            if (req[p++] == 1)
            {
                alreadyReceived = ToInt(req, p);
                p += 4 + 1 + req[p + 4] + 1 + req[p + 5 + req[p + 4]] + 3; // update request: type, group, name, version
            }
            p += 2; // first, last
            bool hasStatus = req[p++] == 1, hasArgs = req[p++] == 1;
            p++; // has messages
            object[] items = p < req.Length ? (object[])Serializer.Deserialize(new MemoryStream(req, p, req.Length - p)) : new object[0];

            int i = 0;
            if (hasStatus && items[i++] is object[] status)
                lock (_lock)
                    foreach (object[] s in status)
                        _clientSyncIds[serial + "/" + (byte)s[0]] = (int)s[1];
            if (hasArgs)
                Log(serial + " args " + Show(items[i++]));

            List<object> answer = new List<object>();
            while (i < items.Length)
            {
                byte[] guid = (byte[])items[i++];
                string category = items[i] is byte c ? (_categories.TryGetValue(c, out string name) ? name : "#" + c) : (string)items[i];
                i++;
                object content = items[i++];
                i++; // cached
                int group = (int)items[i++];
                byte subGroupCode = 0;
                if (group == 4) i += 2; // SPLITTED: name, remaining bytes
                else if (group == 1) { subGroupCode = (byte)items[i]; i += 2; } // DBSYNCHRO: code, toSync
                else if (group == 2 || group == 5) subGroupCode = (byte)items[i++]; // ACK_ORDERED, SYNCHRONIZE: code
                // A command's answer (LogCommand) is ASCII text.
                Log(serial + " > " + category + " " + Show(category == "LogCommand" && content is byte[] text ? Encoding.ASCII.GetString(text) : content));
                // A file sent by the device (logs, database, pictures): { name, bytes }, kept under received/SERIAL.
                if (content is object[] file && file.Length == 2 && file[0] is string fileName && file[1] is byte[] bytes)
                    File.WriteAllBytes(Path.Combine(Directory.CreateDirectory(Path.Combine("received", serial)).FullName, Path.GetFileName(fileName)), bytes);

                if (category == "ClockSynch_V2")
                    answer.AddRange(new object[] { guid, category, DateTime.Now });
                else if (category == "Synchronize")
                    answer.AddRange(new object[] { guid, "Synchronization", Synchronization(serial, subGroupCode, (int)content) });
                else if (category == "AskFile") // { serial, { {key, lastWriteTime}... } } -> { {key, bytes, lastWriteTime}... } from data.json "files"
                    answer.AddRange(new object[] { guid, category, ((object[])((object[])content)[1]).Cast<object[]>()
                        .Where(f => Data()["files"]?[(string)f[0]] != null).Select(f => new object[] { f[0], Encoding.UTF8.GetBytes((string)Data()["files"][(string)f[0]]), f[1] }).ToArray() });
                else if (group != 0) // every group but DEFAULT waits for a reply with its GUID
                    answer.AddRange(new object[] { guid, category, null });
            }

            int deviceId = DeviceId(serial);
            lock (_lock)
            {
                // An update offered to this device goes in the answer to its next update request, in place of the messages.
                if (alreadyReceived >= 0 && _updates.TryGetValue(serial, out string apk))
                {
                    _updates.Remove(serial);
                    byte[] bytes = File.ReadAllBytes(apk).Skip(alreadyReceived).ToArray();
                    Log(serial + " < update " + apk + " from byte " + alreadyReceived + ", " + bytes.Length + " bytes");
                    return Concat(new byte[] { 1 }, IntBytes(4 + bytes.Length), IntBytes(deviceId), new byte[] { 1 }, IntBytes(alreadyReceived), bytes);
                }
                _connections[serial] = stream;
                if (deviceId != -1 && _queues.TryGetValue(serial, out List<object[]> queue))
                {
                    foreach (object[] m in queue)
                        answer.AddRange(new object[] { Guid.NewGuid().ToByteArray(), m[0], m[1] });
                    queue.Clear();
                }
            }
            byte[] payload = Deflate(Serializer.Serialize(answer.ToArray()).ToArray());
            return Concat(new byte[] { 1 }, IntBytes(payload.Length), IntBytes(deviceId), new byte[] { 0 }, payload);
        }

        /// <summary>Content of a Synchronization answer: { {tables, syncId, syncAll}, changeId, syncCode }. A client one
        /// version behind gets that version's "changes" ({ table: [ ["INSERT"|"UPDATE"|"DELETE", rows or ids] ] }) when
        /// data.json has them, any other client all the rows.</summary>
        private static object[] Synchronization(string serial, byte code, int changeId)
        {
            JObject synchro = (JObject)Data()["synchros"][((char)code).ToString()];
            int version = synchro == null ? 1 : (int)synchro["version"];
            bool all;
            int clientSyncId;
            lock (_lock)
                all = !_clientSyncIds.TryGetValue(serial + "/" + code, out clientSyncId) || clientSyncId != version;
            JObject changes = clientSyncId + 1 == version ? synchro?["changes"]?[version.ToString()] as JObject : null;
            List<object> tables = new List<object>();
            int rows = 0;
            if (changes != null)
                foreach (JProperty table in changes.Properties())
                    tables.Add(new object[] { table.Name, table.Value.Select(c => new object[] { (string)c[0], new ArrayList(c[1].Select(Value).ToArray()) }).ToArray() });
            else if (synchro != null)
                foreach (JProperty table in ((JObject)synchro["tables"]).Properties())
                {
                    ArrayList data = new ArrayList(table.Value["rows"].Select(Value).ToArray());
                    rows += data.Count;
                    tables.Add(new object[] { table.Name, all ? new object[] { new object[] { "INSERT", data } } : new object[0] });
                }
            all &= changes == null;
            Log(serial + " < Synchronization '" + (char)code + "' syncId " + version + (synchro == null ? " (unknown synchro code)" : changes != null ? " changes " + changes.ToString(Formatting.None) : all ? " syncAll, " + rows + " rows" : " no change"));
            return new object[] { new object[] { tables.ToArray(), version, all ? 1 : 0 }, changeId, code };
        }

        private static int DeviceId(string serial)
        {
            if (Data()["refused"].Any(s => (string)s == serial))
                return -1;
            lock (_lock)
            {
                if (!_deviceIds.TryGetValue(serial, out int id))
                {
                    _deviceIds[serial] = id = _deviceIds.Count == 0 ? 1 : _deviceIds.Values.Max() + 1;
                    File.AppendAllText(DevicesFile, serial + "\t" + id + Environment.NewLine);
                    Log("new device " + serial + " -> id " + id);
                }
                return id;
            }
        }

        #endregion

        #region Push (console and inbox.txt)

        private static void Execute(string line)
        {
            string[] w = line.Trim().Split(new[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries);
            try
            {
                if (w.Length >= 3 && w[0] == "msg")
                {
                    object content = w.Length > 3 ? Value(JToken.Parse(w[3])) : null;
                    lock (_lock)
                    {
                        if (!_queues.ContainsKey(w[1])) _queues[w[1]] = new List<object[]>();
                        _queues[w[1]].Add(new object[] { w[2], content });
                    }
                    Log(w[1] + " queued " + w[2] + " " + Show(content));
                    Push(w[1], ForcePoll, null);
                }
                else if (w.Length >= 3 && w[0] == "cmd")
                {
                    byte code = w[2].StartsWith("0x") ? Convert.ToByte(w[2].Substring(2), 16) : byte.Parse(w[2]);
                    // SYNCHRO_NEEDED (0x00) takes the synchro codes as bytes, the others a text or nothing.
                    object data = w.Length < 4 ? null : code == 0 ? w[3].Select(c => (object)(byte)c).ToArray() : (object)w[3];
                    Push(w[1], code, data);
                }
                else if (w.Length == 3 && w[0] == "update")
                {
                    lock (_lock)
                        _updates[w[1]] = Path.GetFullPath(w[2]);
                    Log(w[1] + " offered update " + w[2]);
                }
                else if (line.Trim().Length > 0)
                    Log("usage: cmd SERIAL CODE [text]  |  msg SERIAL CATEGORY [json content]  |  update SERIAL APKFILE");
            }
            catch (Exception ex)
            {
                Log("error: " + ex.Message);
            }
        }

        /// <summary>Server push frame: [0][command][int32 length] + zlib(CompactFormatter(data)).</summary>
        private static void Push(string serial, byte command, object data)
        {
            NetworkStream stream;
            lock (_lock)
                _connections.TryGetValue(serial, out stream);
            if (stream == null)
            {
                Log(serial + " not connected, command " + command + " not sent");
                return;
            }
            byte[] body = data == null ? new byte[0] : Deflate(Serializer.Serialize(data).ToArray());
            byte[] frame = Concat(new byte[] { 0, command }, IntBytes(body.Length), body);
            lock (stream) stream.Write(frame, 0, frame.Length);
            Log(serial + " < command 0x" + command.ToString("X2") + " " + Show(data));
        }

        private static void WatchInbox()
        {
            while (true)
            {
                Thread.Sleep(1000);
                if (!File.Exists(InboxFile))
                    continue;
                string[] lines = File.ReadAllLines(InboxFile);
                File.Delete(InboxFile);
                foreach (string l in lines)
                    Execute(l);
            }
        }

        #endregion

        #region HTTP API

        private static void ServeHttp(HttpListenerContext ctx)
        {
            var q = ctx.Request.QueryString;
            int status = 404;
            JArray list = new JArray();
            if (ctx.Request.HttpMethod == "GET" && ctx.Request.Url.AbsolutePath.EndsWith("/outstanding_checklist_damages"))
            {
                status = 200;
                foreach (JToken d in Data()["damages"])
                    if ((string)d["entity_reference"] == q["entity_reference"] && string.Equals((string)d["entity_cat"], q["entity_cat"], StringComparison.OrdinalIgnoreCase))
                        foreach (JToken code in d["codes"])
                            list.Add(new JObject(new JProperty("Code", code)));
            }
            string body = list.ToString(Formatting.None);
            Log("HTTP " + ctx.Request.HttpMethod + " " + ctx.Request.Url.PathAndQuery + " -> " + status + " " + body);
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = "application/json";
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }

        #endregion

        #region Helpers

        /// <summary>data.json, read again when the file changes.</summary>
        private static JObject Data()
        {
            lock (_lock)
            {
                if (File.GetLastWriteTimeUtc(_dataFile) != _dataTime)
                {
                    _dataTime = File.GetLastWriteTimeUtc(_dataFile);
                    _data = JObject.Parse(File.ReadAllText(_dataFile));
                }
                return _data;
            }
        }

        /// <summary>JSON value to the object graph the app expects: arrays as object[], integers as int.</summary>
        private static object Value(JToken t)
        {
            switch (t.Type)
            {
                case JTokenType.Array: return t.Select(Value).ToArray();
                case JTokenType.Integer: long v = (long)t; return v >= int.MinValue && v <= int.MaxValue ? (object)(int)v : v;
                case JTokenType.Object: return Encoding.UTF8.GetBytes((string)t["bytes"]); // { "bytes": "text" }: a file's content
                default: return ((JValue)t).Value;
            }
        }

        private static string Show(object o)
        {
            string s = o == null ? "null"
                : o is byte[] b ? "byte[" + b.Length + "]"
                : o is string ? "\"" + o + "\""
                : o is DateTime d ? d.ToString("s")
                : o is IEnumerable e ? "[" + string.Join(", ", e.Cast<object>().Select(Show)) + "]"
                : Convert.ToString(o, CultureInfo.InvariantCulture);
            return s.Length > 2000 ? s.Substring(0, 2000) + "..." : s;
        }

        private static void Log(string s)
        {
            s = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ") + s.Replace("\r", "").Replace("\n", " ");
            lock (_log)
            {
                Console.WriteLine(s);
                _log.WriteLine(s);
            }
        }

        // Frame integers in network order (big-endian), as assumed for Utility.IntToByteArray / ByteArrayToInt.
        private static byte[] IntBytes(int v) { return new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }; }
        private static int ToInt(byte[] b, int o) { return b[o] << 24 | b[o + 1] << 16 | b[o + 2] << 8 | b[o + 3]; }

        private static byte[] Deflate(byte[] data)
        {
            MemoryStream ms = new MemoryStream();
            using (DeflaterOutputStream s = new DeflaterOutputStream(ms)) s.Write(data, 0, data.Length);
            return ms.ToArray();
        }

        private static byte[] Inflate(byte[] data)
        {
            MemoryStream ms = new MemoryStream();
            using (InflaterInputStream s = new InflaterInputStream(new MemoryStream(data))) s.CopyTo(ms);
            return ms.ToArray();
        }

        private static byte[] ReadFully(Stream s, int n)
        {
            byte[] b = new byte[n];
            for (int read = 0, r; read < n; read += r)
                if ((r = s.Read(b, read, n - read)) == 0)
                    return null;
            return b;
        }

        private static byte[] Concat(params byte[][] parts) { return parts.SelectMany(x => x).ToArray(); }

        private static void Background(ThreadStart f) { new Thread(f) { IsBackground = true }.Start(); }

        #endregion
    }
}
