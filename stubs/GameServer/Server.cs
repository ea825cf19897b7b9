// Stand-in for the game server: TCP and UDP on 127.0.0.1, one port. A request whose toc_* twin has
// the same Id gets the twin, built from the request's fields of the same name, then from what the
// client told it before (Memory), sid echoed; or, once that twin was pushed from the console, the
// last push of it with the request's sid; a request in its JSON form gets the twin of its typ and key.
// After toc_login_select it pushes the tag list and the survival data from what the client told it.
// Everything else comes from Push (the console).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GameServer
{
    /// <summary>
    /// Start binds a TCP listener and a UDP socket to one loopback port; when the port is 0 and UDP
    /// cannot take the free TCP port, it tries another free port a bounded number of times.
    /// Background threads then accept TCP clients, each first running a JSON handshake that makes a
    /// new Link or resumes one by id and token, and read UDP datagrams; both paths decode a request
    /// in Handle, answer it in Reply, then queue it for WaitFor and raise Received. Send numbers
    /// every frame a link gets and keeps its last hundred, so a resumed link is sent again those
    /// above the rid the client reports. A UDP request has no link of its own, so Reply uses the
    /// last TCP link's account and answers with a datagram. Client threads and the console share
    /// m_links, m_memory, m_pushed and m_lastLink under m_lock, while m_received has its own lock
    /// with Monitor wait and pulse, and each Link is locked around its counters and stream.
    /// </summary>
    public class Server
    {
        /// <summary>A connection id and token: its packet counters and account outlive a reconnect.</summary>
        class Link
        {
            public int Id;
            public string Token;
            public uint SendCount, RecvCount;
            public readonly Queue<KeyValuePair<uint, byte[]>> Sent = new Queue<KeyValuePair<uint, byte[]>>();
            public Stream Stream;
            public string Account = "";
        }

        public TextWriter Out = Console.Out;
        public event Action<string, CDict> Received;

        readonly Catalog m_catalog = new Catalog();
        readonly object m_lock = new object();
        readonly List<Link> m_links = new List<Link>();
        readonly Dictionary<string, Memory> m_memory = new Dictionary<string, Memory>();
        readonly List<KeyValuePair<string, CDict>> m_received = new List<KeyValuePair<string, CDict>>();
        readonly Dictionary<string, CDict> m_pushed = new Dictionary<string, CDict>();
        TcpListener m_listener;
        UdpClient m_udp;
        uint m_udpSendCount;
        Link m_lastLink;
        volatile bool m_running;

        public int Port { get; private set; }

        /// <summary>Listens on 127.0.0.1 at port (0: a free port, then read Port).</summary>
        public static Server Start(int port)
        {
            var server = new Server();
            for (int attempt = 0; ; attempt++)
            {
                var listener = new TcpListener(IPAddress.Loopback, port);
                listener.Start();
                int bound = ((IPEndPoint)listener.LocalEndpoint).Port;
                try
                {
                    server.m_udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, bound));
                }
                catch (SocketException)
                {
                    listener.Stop();
                    if (port != 0 || attempt >= 10) throw;
                    continue;
                }
                server.m_listener = listener;
                server.Port = bound;
                break;
            }
            server.m_running = true;
            new Thread(server.AcceptLoop) { IsBackground = true, Name = "GameServer tcp" }.Start();
            new Thread(server.UdpLoop) { IsBackground = true, Name = "GameServer udp" }.Start();
            return server;
        }

        public void Stop()
        {
            m_running = false;
            m_listener.Stop();
            m_udp.Close();
            lock (m_lock)
            {
                foreach (var link in m_links)
                {
                    if (link.Stream != null) link.Stream.Close();
                }
            }
        }

        /// <summary>Forgets the requests that no WaitFor took yet.</summary>
        public void Forget()
        {
            lock (m_received) m_received.Clear();
        }

        /// <summary>
        /// Waits for the next request of that name that no earlier call took; its fields, or null
        /// after timeoutMs.
        /// </summary>
        public CDict WaitFor(string name, int timeoutMs)
        {
            var end = DateTime.UtcNow.AddMilliseconds(timeoutMs);
            lock (m_received)
            {
                while (true)
                {
                    int i = m_received.FindIndex(r => r.Key == name);
                    if (i >= 0)
                    {
                        var fields = m_received[i].Value;
                        m_received.RemoveAt(i);
                        return fields;
                    }
                    var left = end - DateTime.UtcNow;
                    if (left <= TimeSpan.Zero) return null;
                    Monitor.Wait(m_received, left);
                }
            }
        }

        /// <summary>
        /// One console command: `send toc_NAME {json}` or `json {...}`, pushed to every connected
        /// client; a `send` is kept as the answer to the later requests whose twin it is. Returns what
        /// to print.
        /// </summary>
        public string Push(string line)
        {
            line = line.Trim();
            int space = line.IndexOf(' ');
            string cmd = space < 0 ? line : line.Substring(0, space);
            string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
            try
            {
                if (cmd == "send")
                {
                    space = rest.IndexOf(' ');
                    string name = space < 0 ? rest : rest.Substring(0, space);
                    Type type = m_catalog.Message(name);
                    if (type == null) return "no message class " + name;
                    object json = space < 0 ? new CDict() : CJsonHelper.Load(rest.Substring(space + 1));
                    if (!(json is CDict)) return "fields must be a JSON object";
                    object msg = Codec.Fill(type, new[] { json });
                    lock (m_lock) m_pushed[name] = (CDict)json;
                    return Broadcast(Payload(type, msg)) + " " + name + " " + CJsonHelper.Save(Codec.ToJson(msg));
                }
                if (cmd == "json")
                {
                    var dict = CJsonHelper.Load(rest) as CDict;
                    if (dict == null || !dict.ContainsKey("typ") || !dict.ContainsKey("key")) return "a JSON message needs typ and key";
                    string text = CJsonHelper.Save(dict);
                    return Broadcast(Encoding.UTF8.GetBytes(text)) + " " + text;
                }
            }
            catch (FormatException e)
            {
                return e.Message;
            }
            return line.Length == 0 ? "" : "commands: send toc_NAME {json} | json {...}";
        }

        /// <summary>
        /// To every connected client; with none, to the last one, which gets it when it reconnects.
        /// </summary>
        string Broadcast(byte[] payload)
        {
            Link[] links;
            lock (m_lock)
            {
                links = m_links.Where(l => l.Stream != null).ToArray();
                if (links.Length == 0 && m_links.Count > 0) links = new[] { m_links[m_links.Count - 1] };
            }
            foreach (var link in links) Send(link, payload);
            if (links.Length == 0) return "no client; dropped";
            return links[0].Stream == null ? "queued for client " + links[0].Id + " (disconnected)" : "sent";
        }

        byte[] Payload(Type type, object msg)
        {
            using (var ms = new MemoryStream())
            using (var bw = new BinaryWriter(ms))
            {
                bw.Write(m_catalog.Id(type));
                Codec.Write(bw, type, msg);
                bw.Flush();
                return ms.ToArray();
            }
        }

        void Send(Link link, byte[] payload)
        {
            lock (link)
            {
                uint id = ++link.SendCount;
                byte[] frame = Wire.Frame(Wire.Seal(payload, id));
                link.Sent.Enqueue(new KeyValuePair<uint, byte[]>(id, frame));
                while (link.Sent.Count > 100) link.Sent.Dequeue();
                Write(link, frame);
            }
        }

        static void Write(Link link, byte[] frame)
        {
            try
            {
                if (link.Stream != null) link.Stream.Write(frame, 0, frame.Length);
            }
            catch (IOException)
            {
                link.Stream = null;
            }
            catch (ObjectDisposedException)
            {
                link.Stream = null;
            }
        }

        void AcceptLoop()
        {
            while (m_running)
            {
                TcpClient client;
                try
                {
                    client = m_listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                client.NoDelay = true;
                new Thread(() => Serve(client)) { IsBackground = true, Name = "GameServer client" }.Start();
            }
        }

        void Serve(TcpClient client)
        {
            var stream = client.GetStream();
            Link link = null;
            try
            {
                link = Handshake(stream);
                while (link != null && m_running)
                {
                    byte[] body = Wire.ReadFrame(stream);
                    if (body == null) break;
                    byte[] payload;
                    lock (link) payload = Wire.Open(body, ++link.RecvCount);
                    if (payload == null)
                    {
                        Out.WriteLine("recv: checksum error, packet " + link.RecvCount);
                        continue;
                    }
                    Handle(link, payload, null);
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            finally
            {
                if (link != null)
                {
                    lock (link)
                    {
                        if (link.Stream == stream) link.Stream = null;
                    }
                }
                client.Close();
            }
        }

        /// <summary>
        /// `{}` opens a new connection; `{"id","token","sid","rid"}` resumes one: the reply gives
        /// rid, the count of the client's packets taken, and what the client missed is sent again.
        /// </summary>
        Link Handshake(Stream stream)
        {
            byte[] hello = Wire.ReadFrame(stream);
            if (hello == null) return null;
            var proto = CJsonHelper.Load(Encoding.UTF8.GetString(hello)) as CDict ?? new CDict();
            bool resume = proto.ContainsKey("token");
            Link link;
            lock (m_lock)
            {
                if (resume)
                {
                    link = m_links.FirstOrDefault(l => l.Id == proto.Int("id", -1) && l.Token == proto.Str("token"));
                }
                else
                {
                    link = new Link { Id = m_links.Count + 1, Token = Guid.NewGuid().ToString("N") };
                    m_links.Add(link);
                }
            }
            var reply = CDict.Single("ok", link != null);
            if (link == null) reply["msg"] = "unknown connection";
            else if (resume) reply["rid"] = link.RecvCount;
            else
            {
                reply["id"] = link.Id;
                reply["token"] = link.Token;
            }
            byte[] text = Encoding.UTF8.GetBytes(CJsonHelper.Save(reply));
            stream.Write(Wire.Frame(text), 0, text.Length + 2);
            if (link == null) return null;
            lock (link)
            {
                link.Stream = stream;
                uint rid = proto.UInt("rid", 0);
                foreach (var sent in link.Sent.Where(s => s.Key > rid)) Write(link, sent.Value);
            }
            Out.WriteLine("client {0} {1}", link.Id, resume ? "reconnected" : "connected");
            return link;
        }

        void UdpLoop()
        {
            while (m_running)
            {
                IPEndPoint from = null;
                byte[] datagram;
                try
                {
                    datagram = m_udp.Receive(ref from);
                }
                catch (SocketException)
                {
                    continue;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                uint rhd, rid;
                byte[] payload = Wire.OpenUdp(datagram, out rhd, out rid);
                if (payload == null)
                {
                    Out.WriteLine("recv udp: checksum error");
                    continue;
                }
                Handle(null, payload, from);
            }
        }

        /// <summary>One request from a TCP link, or from a UDP endpoint (udp not null).</summary>
        void Handle(Link link, byte[] payload, IPEndPoint udp)
        {
            string name;
            CDict fields;
            Type type = null;
            object msg = null;
            if (payload.Length > 1 && payload[0] == '{')
            {
                fields = CJsonHelper.Load(Encoding.UTF8.GetString(payload)) as CDict ?? new CDict();
                name = "tos_" + fields.Str("typ") + "_" + fields.Str("key");
            }
            else
            {
                int id = payload.Length >= 4 ? BitConverter.ToInt32(payload, 0) : 0;
                type = m_catalog.Request(id);
                if (type == null)
                {
                    Out.WriteLine("recv id {0}: no tos class for it", id);
                    return;
                }
                name = m_catalog.Name(type);
                using (var br = new BinaryReader(new MemoryStream(payload, 4, payload.Length - 4)))
                {
                    try
                    {
                        msg = Codec.Read(br, type);
                    }
                    catch (EndOfStreamException)
                    {
                        Out.WriteLine("recv {0}: shorter than its fields", name);
                        return;
                    }
                    if (br.BaseStream.Position != br.BaseStream.Length)
                    {
                        Out.WriteLine("recv {0}: {1} bytes after its fields", name, br.BaseStream.Length - br.BaseStream.Position);
                    }
                }
                fields = (CDict)Codec.ToJson(msg);
            }
            Out.WriteLine("recv {0} {1}{2}", name, CJsonHelper.Save(fields), udp != null ? " (udp)" : "");
            // Told after the reply is on its way, so a message pushed after a request arrives after its reply.
            try
            {
                Reply(link, udp, name, type, msg, fields);
            }
            finally
            {
                lock (m_received)
                {
                    m_received.Add(new KeyValuePair<string, CDict>(name, fields));
                    Monitor.PulseAll(m_received);
                }
                if (Received != null) Received(name, fields);
            }
        }

        /// <summary>What a real server pushes unasked once a role is in (after toc_login_select), built from what the client told it.</summary>
        static readonly string[] s_loginPushes = { "toc_player_tag_list", "toc_player_survival_data", "toc_player_default_fight_roles" };

        void Reply(Link link, IPEndPoint udp, string name, Type type, object msg, CDict fields)
        {
            object reply = null;
            // A request in its JSON form (no class) has the twin of its typ and key.
            Type twin = type == null ? m_catalog.Message("toc_" + name.Substring(4)) : m_catalog.Twin(type);
            Memory memory;
            lock (m_lock)
            {
                if (link != null) m_lastLink = link;
                link = link ?? m_lastLink;
                if (link != null && fields.Str("account", "") != "") link.Account = fields.Str("account");
                memory = MemoryOf(link == null ? "" : link.Account);
                if (name == "tos_player_update_tag") memory.Update("tag_list", "tag_id", fields);
                if (name == "tos_player_set_default_role") memory.Update("roles", "camp", new CDict { { "camp", fields["camp"] }, { "uid", fields["role_uid"] } });
                CDict pushed;
                if (twin != null && m_pushed.TryGetValue(m_catalog.Name(twin), out pushed))
                {
                    reply = Codec.Fill(twin, new object[] { CDict.Single("sid", fields["sid"]), pushed });
                }
                else if (twin != null)
                {
                    string typ = msg == null ? fields.Str("typ", "") : ((tos_base)msg).Typ ?? "", key = msg == null ? fields.Str("key", "") : ((tos_base)msg).Key ?? "";
                    CDict record = key.StartsWith("create") ? memory.Create(typ, fields) : memory.Selected(typ, fields);
                    var records = memory.Records(typ);
                    reply = Codec.Fill(twin, new object[] { fields, record ?? new CDict(), memory.Told }, f =>
                    {
                        Type t = f.FieldType;
                        if (t.IsArray && IsRecordType(t.GetElementType())) return records.ToArray<object>();
                        return IsRecordType(t) ? record : null;
                    });
                }
                memory.Remember(fields);
            }
            if (reply == null) return;
            byte[] bytes = Payload(twin, reply);
            Out.WriteLine("sent {0} {1}{2}", m_catalog.Name(twin), CJsonHelper.Save(Codec.ToJson(reply)), udp != null ? " (udp)" : "");
            if (udp == null)
            {
                Send(link, bytes);
                if (name == "tos_login_select") PushAtLogin(link, memory);
                return;
            }
            byte[] packet = Wire.UdpPacket(bytes, ++m_udpSendCount);
            if (packet.Length > Wire.MaxUdpDatagram) Out.WriteLine("udp reply too long: " + packet.Length);
            else m_udp.Send(packet, packet.Length, udp);
        }

        /// <summary>The login pushes: fields from what the client told, a list from the entries its requests set.</summary>
        void PushAtLogin(Link link, Memory memory)
        {
            foreach (string push in s_loginPushes)
            {
                Type type = m_catalog.Message(push);
                object msg;
                lock (m_lock) msg = Codec.Fill(type, new object[] { memory.Told }, f => f.FieldType.IsArray ? memory.Records(f.Name).ToArray<object>() : null);
                Out.WriteLine("sent {0} {1}", push, CJsonHelper.Save(Codec.ToJson(msg)));
                Send(link, Payload(type, msg));
            }
        }

        static bool IsRecordType(Type t)
        {
            return t.IsClass && t != typeof(string) && t != typeof(CDict) && !t.IsArray;
        }

        Memory MemoryOf(string account)
        {
            Memory memory;
            if (!m_memory.TryGetValue(account, out memory)) m_memory[account] = memory = new Memory();
            return memory;
        }
    }
}
