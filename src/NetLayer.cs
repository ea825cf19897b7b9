/*
 * Runs the client's network link to the game server. A TCP connection carries request and reply
 * messages, and an optional UDP socket carries fight traffic; both are polled from Update.
 * Outgoing TCP messages get an Adler-32 checksum, are XOR-masked with a key taken from a running
 * send counter, and are kept in a 100-entry queue so Reconnect can replay whatever the server
 * reports it has not received. Incoming packets come either from the UDP ring, which a background
 * thread fills, or from the TCP packer. They are unmasked into one shared buffer, checked, decoded
 * as JSON or as a binary message built from the id-to-factory table, and dispatched by name to
 * methods named Toc_ that were found by reflection. Connect must succeed first to obtain the id
 * and token that Reconnect presents, and a periodic ping tracks round-trip time, detects stalled
 * links and checks the client clock against the server's.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Reflection;
using System.IO;
using System.Threading;

/// <summary>
/// All state is static and shared. Only UdpReciver runs on another thread, and it touches just the
/// ring slots, msUdpRecvIndex and msUdp; the rest is used from the thread that calls Update and the
/// send methods.
/// </summary>
internal static class NetLayer {
    /// <summary>
    /// Caps three things: the slots in the UDP receive ring, the entries kept in the resend queue,
    /// and how many sends may pile up while disconnected before the session is dropped.
    /// </summary>
    const int MAX_SEND_QUEUE = 100;
    /// <summary>
    /// When true, sends and receives are logged with their contents, though WriteLine still hides
    /// any line mentioning login_ping.
    /// </summary>
    public static bool SHOW_PROTO = false;

    #region	【成员变量】
    /// <summary>
    /// The current UDP socket. The receiver thread keeps running only while this still refers to
    /// the socket it was started with, so replacing or nulling it ends that thread.
    /// </summary>
    static Socket msUdp = null;
    /// <summary>
    /// Kept even when socket creation fails, so ReconnectUDP can retry the same endpoint; CloseUdp
    /// clears it.
    /// </summary>
    static string msLastUdpHost;
    static int msLastUdpPort;
    /// <summary>
    /// Ring of 1024-byte datagram slots that UdpReciver fills and TryRecv drains. Each slot holds
    /// the received length in bytes 0-1, followed by the datagram.
    /// </summary>
    static byte[][] msUdpQueue = new byte[MAX_SEND_QUEUE][];
    /// <summary>
    /// The slot TryRecv is reading; only the polling side moves it.
    /// </summary>
    static int msUdpReadIndex = 0;
    /// <summary>
    /// The slot the receiver thread fills next; apart from the reset in ConnectUDP, only that
    /// thread moves it. The ring is empty when both indexes are equal.
    /// </summary>
    static int msUdpRecvIndex = 0;
    /// <summary>
    /// Offset of the next part inside the current slot. A value of 0 means the slot header has not
    /// been read yet, so several parts packed into one datagram come back one per TryRecv call.
    /// </summary>
    static int msUdpReadOff = 0;
    static int msUdpReadSize = 0;

    /// <summary>
    /// Counter for the sid field of JSON messages sent by SendPack, separate from msSessionId,
    /// which binary and UDP messages use.
    /// </summary>
    static int msSession = 0;           // 会话相关
    /// <summary>
    /// Wraps the TCP socket. Null means there is no TCP connection, and Close always disposes and
    /// nulls it.
    /// </summary>
    static CNetPacker msPacker = null;
    static ConnectErrorType msLastConnectErrorType;

    /// <summary>
    /// When set, CreateSocket looks up host:port in the address mapping config and connects to the
    /// mapped destination instead.
    /// </summary>
    static bool msEnableForwarding = false;
    /// <summary>
    /// Packets that are already checksummed and masked, oldest first, trimmed to the newest
    /// MAX_SEND_QUEUE. Reconnect replays the part the server missed.
    /// </summary>
    static Queue<byte[]> msSendQueue = new Queue<byte[]>();
    /// <summary>
    /// The single destination for unmasked incoming payloads from both UDP and TCP. Bytes 0-3 hold
    /// the checksum and the message starts at byte 4.
    /// </summary>
    static byte[] msRecvBuf = new byte[65536];
    /// <summary>
    /// msSendId counts TCP packets built by SendTcp and msRecvId counts TCP packets taken from the
    /// packer. Each packet is masked with its own count as the key, so both ends must count alike,
    /// and Reconnect exchanges both counts to line them up again.
    /// </summary>
    static int msSendId = 0;
    static int msRecvId = 0;
    /// <summary>
    /// The send id at which sending first failed, used to count how many messages have piled up
    /// while disconnected.
    /// </summary>
    static int msErrorId = 0;
    static string msServerHost;
    static int msServerPort;
    /// <summary>
    /// Session id from the server's connect reply. A value of -1 means no session, which makes
    /// CanReconnect false.
    /// </summary>
    static int msConnectId = -1;
    static string msConnectToken;
    #endregion

    #region	【事件相关】
    /// <summary>
    /// Counter for the sid of binary TCP and UDP messages. Error replies carry a sid that
    /// TryLaunchErrorCallBack matches against these values.
    /// </summary>
    static uint msSessionId = 0;    // 事件流相关

    /// <summary>
    /// True from sending a ping until its reply arrives; Update sends no new ping while it is set.
    /// </summary>
    static bool msPingSend = false;
    /// <summary>
    /// The last round trip in seconds, measured as reply arrival minus the echoed client_time.
    /// </summary>
    static float msLastPingTime = 0;
    static float msPingSendTime = 0;
    /// <summary>
    /// Together with msLastServerTime, holds client_time and server_time from the last ping reply.
    /// msLastServerTime of 0 means there has been no reply since (re)connect, which skips the clock
    /// check once.
    /// </summary>
    static float msLastClientTime = 0;
    static float msLastServerTime = 0;
    static Ping msPingOut = null;
    static Ping msPingServer = null;
    static int msPingOutTime = 0;
    static int msPingServerTime = 0;
    static float msReconectTime = 0;
    /// <summary>
    /// Seconds after the send time of the last acknowledged ping at which an unanswered ping ends
    /// the connection; TimeOutTime sets it.
    /// </summary>
    static float msTimeOutTime = 60;

    // 消息的处理函数
    static Dictionary<string, List<MethodInfoObj>> msProtoHandler = new Dictionary<string, List<MethodInfoObj>>();
    static Dictionary<int, Func<toc_base>> mCreater = new Dictionary<int, Func<toc_base>>();

    // 二进制服务器错误提示信息监听
    static List<ErrorMsgCallBack> mErrorMsgCallBackList = new List<ErrorMsgCallBack>();
    static Dictionary<string, NetCount> mProtoCount = new Dictionary<string, NetCount>();
	#endregion

	/// <summary>
	/// A handler target; obj is null for static methods.
	/// </summary>
	class MethodInfoObj {				// 调用对象
		public object obj;
		public MethodInfo methodInfo;
	}

	class ErrorMsgCallBack {
		public string msgName;
		public uint sid;
        public Action<toc_player_err_msg> action;
	}
	#region	【计数功能】
	/// <summary>
	/// A class, so the instance stored in mProtoCount is updated in place.
	/// </summary>
	class NetCount {
		public int times;
		public long packSize;
	}

	// 统计所有协议
	static void SetProtoCount(string name, long size) {
		// The first sight of a name creates an entry with one call; each later call adds one to
		// times and adds size to packSize. Sends and receives share the table and are told apart
		// only by their names.
		NetCount count;
		if (mProtoCount.ContainsKey(name)) {
			count = mProtoCount[name];
			++count.times;
			count.packSize += size;
			mProtoCount[name] = count;
		} else {
			count = new NetCount();
			count.times = 1;
			count.packSize = size;
			mProtoCount[name] = count;
		}
	}

	/// <summary>
	/// 清空当前统计信息
	/// </summary>
    public static void CleanProtoCount() {
		mProtoCount.Clear();
	}

	/// <summary>
	/// 发送所有协议统计信息到文件
	/// </summary>
	public static void PortoCount2File() {
		// Writes a tab-separated table with a header row and one line per name in dictionary
		// order, overwriting ProtoCount.txt under persistentDataPath. An IOException is ignored so
		// the caller keeps running.
		StringBuilder sb = new StringBuilder();
		sb.AppendLine("name\tcount\tsize");
		foreach (string name in mProtoCount.Keys) {
			NetCount count = mProtoCount[name];
			sb.AppendFormat("{0}\t{1}\t{2}\r\n", name, count.times, count.packSize);
		}
		try {
			File.WriteAllText(Application.persistentDataPath + "/ProtoCount.txt", sb.ToString());
		} catch (IOException) {
			
		}
	}
	#endregion

	#region	【发包功能】
	/// <summary>
	/// Stored in msLastConnectErrorType by the connect, send, receive and ping code, and read
	/// through LastConnectErrorType. Each successful connect or reconnect sets it back to None.
	/// </summary>
	public enum ConnectErrorType : int {
		None							= 0,			// 没有错误
		SocketConnectFail				= 1,			// 创建 Socket 失败
		SocketTimeout					= 2,			// 连接超时
		ServerRefuse					= 3,			// 服务器拒绝连接
		ReissueFail						= 4,			// 补发协议失败
		ResponsePacketTimeout			= 5,			// 响应包超时
		ResponsePacketEmpty				= 6,			// 响应包为空或不存在
		PingTimeError					= 7,			// ping响应时间不一致
		StartupTimeTooLong				= 8,			// 设备开机时间超过30天
		SendQueueOverflow				= 9,			// 发送消息队列溢出
		PingTimeout						= 10,			// ping 超时
		ConnectShutdown					= 11,			// 连接断开
		SendError						= 12,			// 发送协议失败
	}

	//=================================================================
	//                           初始化/关闭
	//=================================================================
	static float GetCurTime(){
		// Milliseconds from the Unix epoch, taken as local time, to now, rounded half away from
		// zero and returned as a float.
		DateTime dt1970 = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 01, 01));
		DateTime dtNow = DateTime.Now;
		return (float)Math.Round((dtNow - dt1970).TotalMilliseconds, MidpointRounding.AwayFromZero);
	}

	static bool Init() {
		// Allocates every UDP ring slot once, from the static constructor, so the receiver thread
		// never allocates. A slot holds at most 1024 bytes including its 2-byte length header.
		for (int i = 0; i < msUdpQueue.Length; ++i) {
			msUdpQueue[i] = new byte[1024];
		}
		return true;
	}

	//=================================================================
	//							连接/重连
	//=================================================================
	
	/// <summary>
	/// 等待回应的连接包
	/// </summary>
	/// <returns>返回服务器的响应包, 超时或为空时返回 null</returns>
	static CDict WaitConnectPack() {
		// The connect reply is read straight from the packer, neither unmasked nor checked, and it
		// does not advance msRecvId. Masked traffic is therefore counted only from the first
		// packet after it.
		if (!msPacker.WaitRead(3000)) {
			WriteLine("Время ответного пакета вышло!");
			msLastConnectErrorType = ConnectErrorType.ResponsePacketTimeout;
			return null;
		}
		int size;
		if (!msPacker.TryRecvPack(out size)) {
			WriteLine("Ответный пакет не получен!");
			msLastConnectErrorType = ConnectErrorType.ResponsePacketEmpty;
			return null;
		}
		// The reply is plain UTF-8 JSON. A refusal (ok false) is still returned, with ServerRefuse
		// recorded, so callers must check ok or the error type and not only null.
		var text = Encoding.UTF8.GetString(msPacker.RecvBuf, 0, size);
		WriteLine("Ответный пакет: {0}", size);
		var proto = CJsonHelper.Load(text) as CDict;
		if (!proto.Bool("ok", false)) {
			WriteLine("Ошибка ответного пакета: {0}", proto.Str("msg", ""));
			msLastConnectErrorType = ConnectErrorType.ServerRefuse;
		}
		return proto;
	}

	static bool SendConnectPack(CDict proto) {
		// Handshake messages go out as raw UTF-8 JSON through the packer, with no checksum, mask
		// or send id, and they are never queued for resend.
		string text = CJsonHelper.Save(proto);
		WriteLine("SendConnectPack:\t{0}", text.Length);
		byte[] buf = Encoding.UTF8.GetBytes(text);
		return msPacker.Send(buf);
	}

	// 创建 socket
	static Socket CreateSocket(string host, int port, bool tcp){
		// With forwarding on, host:port is replaced by the mapped DestAddress when a mapping line
		// exists. DestAddress is either host or host:port, and the original port is kept when none
		// is given.
		if(msEnableForwarding){
			Driver.SendLogServer(1201,"启用BGP转发[{0}:{1}]",msServerHost,msServerPort);
			ConfigAddressMappingLine line = GlobalConfig.addressMapping.GetLine(host + ":" + port);
			if (line != null){
				var s = line.DestAddress.Split(':');
				host = s[0];
				if(s.Length > 1){
					port = int.Parse(s[1]);
				}
			}
		}
		IPAddress ip;
		// A literal IP is used as is; otherwise the first address DNS returns is taken, and a
		// failed lookup returns null.
		if (!IPAddress.TryParse(host, out ip)) {
			try {
				ip = Dns.GetHostEntry(host).AddressList[0];
			} catch(Exception e) {
				if(msEnableForwarding)
				{
					Driver.SendLogServer(1202,"BGP域名解析失败：{0}  error:{1}",host, e.Message);
				}
				return null;
			}
		}
		Socket socket;
		// TCP gets a stream socket and UDP a datagram socket. On the datagram socket, Connect only
		// fixes the default peer, so later Send and Receive calls need no endpoint.
		if (tcp) {
			socket = new Socket(ip.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
		} else {
			socket = new Socket(ip.AddressFamily, SocketType.Dgram, ProtocolType.Unspecified);
		}
		try {
			// Any connect failure closes the socket and returns null, so callers get either a
			// connected socket or null.
			socket.Connect(ip, port);
		} catch (Exception e) {
			if(msEnableForwarding)
			{
				Driver.SendLogServer(1203,"BGP连接失败：{0}:{1}  error:{2}",ip,port, e.Message);
			}
			socket.Close();
			return null;
		}
		return socket;
	}

	// 主连接过程
	static bool DoConnect() {
		// Drops any previous TCP connection first, so a failed attempt leaves msPacker null and
		// Connected false.
		Close();
		float startTime = Time.realtimeSinceStartup;
		Socket sk = null;
		// Name lookup and Connect can block, so they run on a separate thread and this call waits
		// at most 3 seconds for it.
		Thread thread = new Thread(() => {
			sk = CreateSocket(msServerHost, msServerPort, true);
		});
		thread.Start();
		if (!thread.Join(3000)) {
			WriteLine("Превышено ожидание 1: {0}", msServerHost);
			msLastConnectErrorType = ConnectErrorType.SocketTimeout;
			return false;
		}
		if (sk == null) {
			WriteLine("Ошибка создания socket: {0}", msServerHost);
			msLastConnectErrorType = ConnectErrorType.SocketConnectFail;
			return false;
		}
		// Polls against the same 3-second limit measured from startTime, so time spent waiting for
		// the thread counts toward it.
		while (!sk.Connected) {
			if (Time.realtimeSinceStartup > startTime + 3) {
				// RemoteEndPoint can throw on a socket in this state, so the log call is guarded.
				try {
					WriteLine("Превышено ожидание 2: {0}", sk.RemoteEndPoint);
				} catch (Exception) {
					
				}
				sk.Close();
				msLastConnectErrorType = ConnectErrorType.SocketTimeout;
				return false;
			}
			Thread.Sleep(1);
		}
		// Turns off Nagle batching so small messages go out at once.
		sk.NoDelay = true;
		msPacker = new CNetPacker(sk);
		WriteLine("tcp conneted:{0}", sk.Connected);
		try {
			WriteLine("socket успешно создан: {0}", sk.RemoteEndPoint);
		} catch (Exception) {
			
		}
		// Setting msLastClientTime to now schedules the first ping 10 seconds later, and
		// msLastServerTime of 0 skips the clock check on its reply.
		msLastClientTime = Time.realtimeSinceStartup;
		msLastServerTime = 0;
		msPingSend = false;
		msLastConnectErrorType = ConnectErrorType.None;
		return true;
	}

    // IP层连接
	public static int Connect(string host, int port) {
		// Starts a fresh login. Counters restart at zero, and ClearConnectId drops the old session
		// and its resend queue, so nothing from an earlier session is replayed.
		msSendId = msRecvId = msErrorId = 0;
		ClearConnectId();
		msServerHost = host;
		msServerPort = port;
		// Returns 2 when no TCP socket could be made, 1 when no reply arrives, 5 when the server
		// refuses, and 0 on success with id and token saved for Reconnect.
		if (!DoConnect()) {
			return 2;					// SocketFail
		}
		// An empty handshake asks for a new session; Reconnect sends the same kind of pack
		// carrying sid, rid, id and token.
		SendConnectPack(new CDict());
		var proto = WaitConnectPack();
		if (proto == null) {
			return 1;					// PingFail
		}
		if (msLastConnectErrorType == ConnectErrorType.ServerRefuse) {
			return 5;
		}
		// id defaults to 0 when absent, and 0 still counts as reconnectable.
		msConnectId = proto.Int("id", 0);
		msConnectToken = proto.Str("token", "");
		return 0;						// Success
	}
	/// <summary>
	/// 重连
	/// </summary>
	/// <returns>是否重连成功</returns>
	public static bool Reconnect() {
		// Only possible after a successful Connect and before ClearConnectId, which also runs on
		// send-queue overflow, ping clock errors and the startup-time check.
		if (!CanReconnect) {
			WriteLine("Соединение сброшено");
			return false;
		}
		if (!DoConnect()) {
			WriteLine("Повторное подключение...");
			if (msLastConnectErrorType == ConnectErrorType.SocketConnectFail) {
				Driver.SendLogServer(1301, "创建Socket失败 Host:{0} Port:{1}", msServerHost, msServerPort);
			} else if (msLastConnectErrorType == ConnectErrorType.SocketTimeout) {
				Driver.SendLogServer(1301, "连接Socket超时 Host:{0} Port:{1}", msServerHost, msServerPort);
			}
			return false;
		}
		// sendId is the number of packets sent before the oldest one still queued, and rid tells
		// the server how many packets the client has received. For example, with 30 packets sent
		// and all still queued, sendId is 0; if the server answers rid 27, the loop below resends
		// indexes 27 to 29, which are packets 28 to 30.
		var sendArr = msSendQueue.ToArray();
		int sendId = msSendId - sendArr.Length;
		var proto = new CDict();
		proto["sid"] = sendId;
		proto["rid"] = msRecvId;
		proto["id"] = msConnectId;
		proto["token"] = msConnectToken;
		SendConnectPack(proto);
		proto = WaitConnectPack();
		if (proto == null) {
			WriteLine("Данные не получены, передподключение…");
			Close();
			Driver.SendLogServer(1302, "响应包超时或未收到 Host:{0} Port:{1}", msServerHost, msServerPort);
			return false;
		}
		// A refusal ends the session for good. The id is reset so CanReconnect turns false and
		// only a new Connect can continue.
		if (!proto.Bool("ok", false)) {
			msConnectId = -1;
			Close();
			WriteLine("Сброшено, войдите снова");
			msLastConnectErrorType = ConnectErrorType.ServerRefuse;
			Driver.SendLogServer(1302, "响应包被拒绝 Host:{0} Port:{1} Msg:{2}", msServerHost, msServerPort, proto.Str("msg", ""));
			return false;
		}
		int recvId = proto.Int("rid", 0);
		// Queued packets are sent exactly as stored, already masked with their original send ids,
		// so msSendId does not move and both sides' counts stay aligned.
		for (int i = recvId - sendId; i < sendArr.Length; ++i) {
			if (!msPacker.Send(sendArr[i])) {
				WriteLine("Ошибка доп. отправки {0}/{1}", i, sendArr.Length);
				Close();
				msLastConnectErrorType = ConnectErrorType.ReissueFail;
				Driver.SendLogServer(1302, string.Format("协议补发失败 Host:{0} Port:{1} Length:{2}/{3}", msServerHost, msServerPort,i,sendArr.Length));
				return false;
			}
		}
		
		// A new ping goes out on the next due Update, and clearing msLastServerTime skips the
		// clock check for the first reply over the new link.
		msLastServerTime = 0;
		msPingSend = false;
		// The UDP socket is rebuilt only while in a fight.
		if (WorldManager.singleton.fightEntered) {
			ReconnectUDP();
		}
		WriteLine("Успешное соединение");
		msLastConnectErrorType = ConnectErrorType.None;
		return true;
	}
	public static void ReconnectUDP() {
		// Does nothing after CloseUdp, which clears msLastUdpHost. Otherwise it reopens the last
		// endpoint and sends a spectate message with the player's role id over it.
		if (msLastUdpHost != null) {
			ConnectUDP(msLastUdpHost, msLastUdpPort);
			var proto = new tos_fight_spectate {
				player_id = PlayerSystem.roleId,
			};
			WorldManager.SendUdp(proto);
		}
	}
	/// <summary>
	/// 关闭 TCP 连接
	/// </summary>
	public static void Close() {
		if (msPacker != null) {
			msPacker.Close();
			msPacker = null;
		}
	}
	/// <summary>
	/// 关闭 UDP 连接
	/// </summary>
	public static void CloseUdp() {
		if (msUdp != null) {
			// msUdp is cleared before the socket is closed, so the receiver thread sees it no
			// longer owns the socket and leaves its loop instead of logging the Receive error.
			var tmp_udp = msUdp;
			msUdp = null;
			tmp_udp.Close();
		}
		msLastUdpHost = null;
		msLastUdpPort = 0;
	}
	/// <summary>
	/// 清除重连ID
	/// </summary>
	public static void ClearConnectId() {
		// After this, CanReconnect is false and nothing is left to replay.
		msConnectId = -1;
		msConnectToken = null;
		msSendQueue.Clear();
	}
	/// <summary>
	/// 使用 UDP 连接服务器, UDP 是跟着 TCP 一起用的, 不能单独使用
	/// </summary>
	/// <param name="host">域名或IP</param>
	/// <param name="port">端口号</param>
	public static void ConnectUDP(string host, int port) {
		// An empty host means the TCP server's host.
		if (string.IsNullOrEmpty(host)) {
			host = msServerHost;
		}
		CloseUdp();
		// The endpoint is remembered before the socket is made, so ReconnectUDP can retry it even
		// if this attempt fails.
		msLastUdpHost = host;
		msLastUdpPort = port;
		var sock = CreateSocket(host, port, false);
		if (sock == null) {
			return;
		}
		msUdp = sock;
		// Resets the ring for the new socket; the old receiver thread exits once it sees that
		// msUdp has changed.
		msUdpReadIndex = msUdpRecvIndex = 0;
		msUdpReadOff = 0;
		// Each socket gets its own background thread, which does not keep the process alive, and
		// the socket is passed in so the thread can tell when it has been replaced.
		new Thread(UdpReciver) {
			IsBackground = true,
		}.Start(sock);
	}

	//=================================================================
	//								发消息
	//=================================================================

	// 从缓存队列中提取
	static bool TryRecv(out int len) {
		// Without TCP, pending UDP data is discarded by moving the read index up to the write
		// index, so UDP is consumed only while TCP is up.
		if (!Connected) {
			msUdpReadIndex = msUdpRecvIndex;
			msUdpReadOff = 0;
			len = 0;
			return false;
		}
		// Pending UDP is read before TCP. A slot's size is the stored length plus its 2-byte
		// header, and each part inside begins with a 2-byte length L and a 4-byte id, followed by
		// L - 4 payload bytes. For example, an 18-byte datagram gives size 20; L of 16 gives len
		// 12, the id sits at bytes 4 to 7 and the payload at 8 to 19, and the offset reaching 20
		// moves on to the next slot.
		if (msUdpReadIndex != msUdpRecvIndex) {
			var buf = msUdpQueue[msUdpReadIndex];
			if (msUdpReadOff <= 0) {
				msUdpReadSize = buf[0] + (buf[1] << 8) + 2;
				msUdpReadOff = 2;
			}
			// A malformed part abandons the rest of the slot: the offset jumps to the end, and len
			// 0 makes the call return false after the slot advances.
			if (msUdpReadOff + 6 > msUdpReadSize) {
				Debug.LogError(string.Format("udp part error off: {0} + 6 > {1}", msUdpReadOff, msUdpReadSize));
				msUdpReadOff = msUdpReadSize;
				len = 0;
			} else if ((len = buf[msUdpReadOff] + (buf[msUdpReadOff + 1] << 8) - 4) < 4 || msUdpReadOff + 6 + len > msUdpReadSize) {
				Debug.LogError(string.Format("udp part error len: {0} + {1} > {2}", msUdpReadOff, len, msUdpReadSize));
				msUdpReadOff = msUdpReadSize;
				len = 0;
			} else {
				// The little-endian part id is the mask key, so UDP parts are unmasked with an id
				// carried in the packet rather than with a running count.
				uint id = buf[msUdpReadOff + 2] + ((uint)buf[msUdpReadOff + 3] << 8) + ((uint)buf[msUdpReadOff + 4] << 16) + ((uint)buf[msUdpReadOff + 5] << 24);
				msUdpReadOff += 6;
				MaskBuf(buf, msRecvBuf, id, len, msUdpReadOff, 0);
				msUdpReadOff += len;
			}
			// Wraps to slot 0 after the last slot. A slot becomes free for the receiver only once
			// the read index has moved past it.
			if (msUdpReadOff >= msUdpReadSize) {
				int readIndex = msUdpReadIndex + 1;
				if (readIndex >= msUdpQueue.Length) {
					readIndex = 0;
				}
				msUdpReadIndex = readIndex;
				msUdpReadOff = 0;
			}
		} else if (msPacker != null && msPacker.TryRecvPack(out len)) {
			// TCP packets are unmasked with the next receive count as the key; msRecvId advances
			// even if the checksum then fails.
			MaskBuf(msPacker.RecvBuf, msRecvBuf, (uint)++msRecvId, len, 0, 0);
		} else {
			len = 0;
			return false;
		}
		// Bytes 0-3 hold a little-endian Adler-32 of message bytes 4 to len-1. A short or
		// mismatched packet returns false, which also ends Update's drain loop for this call.
		if (len < 4) {
			return false;
		}
		uint recvCrc = msRecvBuf[0] + ((uint)msRecvBuf[1] << 8) + ((uint)msRecvBuf[2] << 16) + ((uint)msRecvBuf[3] << 24);
		uint crc32 = Adler32(msRecvBuf, 4, len);
		if (recvCrc != crc32) {
			Debug.LogWarning(string.Format("recv crc error: {0:x}!={1:x}", recvCrc, crc32));
			return false;
		}
		return true;
	}

	static void UdpReciver(object obj) {
		// During fight video playback no receiver runs, so the ring stays empty.
		if (FightVideoManager.isPlayFight)
		{
			return;
		}
		var sk = obj as Socket;
		var lastTime = DateTime.MinValue;
		while (msUdp == sk) {
			// The ring is full when the next write slot would equal the read slot, so one slot
			// always stays unused and at most 99 datagrams can wait. The thread then sleeps and
			// logs the overflow at most once every 10 seconds.
			int index = msUdpRecvIndex + 1;
			if (index >= msUdpQueue.Length) {
				index = 0;
			}
			if (index == msUdpReadIndex) {
				var now = DateTime.Now;
				if (now > lastTime) {
					Debug.LogWarning("udp overflow!");
					lastTime = now.AddSeconds(10);
				}
				Thread.Sleep(1);
				continue;
			}
			var buf = msUdpQueue[msUdpRecvIndex];
			int len;
			try {
				// The datagram is stored after the 2 header bytes, leaving room for its length.
				len = sk.Receive(buf, 2, buf.Length - 2, SocketFlags.None);
			} catch (Exception e) {
				// A Receive error on a socket that is no longer current ends the thread; on the
				// current socket it is logged and the read is retried.
				if (msUdp != sk) {
					break;
				}
				Debug.LogError(e.Message);
				continue;
			}
			// Datagrams shorter than 12 bytes are dropped without taking a slot.
			if (len < 12 || len > 1024) {
				Debug.LogError("udp recv len error: " + len);
				continue;
			}
			// The length is written before the write index moves, so the reader never sees a slot
			// without its header.
			buf[0] = (byte)len;
			buf[1] = (byte)(len >> 8);
			msUdpRecvIndex = index;
		}
		Debug.Log ("udp recv exit.");
	}

	/// <summary>
	/// 这个更新的方法会处理主逻辑线程的数据接收与发送
	/// </summary>
	/// <returns>发送协议成功, 则持续更新, 否则提出更新</returns>
	public static bool Update() {
		int len;
		// Drains every ready packet on each call. An exception from a handler leaves this method,
		// and the remaining packets wait for the next call.
		while (TryRecv(out len)) {
			string name = string.Empty;
			object proto = null;
			// JSON messages have {" right after the checksum, which is the layout SendTcp produces
			// for SendPack's text. Their handler name is toc_ followed by typ, an underscore and
			// key.
			if (msRecvBuf[4] == '{' && msRecvBuf[5] == '\"') {			// 直接比较第六号字符提高判断速度
				string text = System.Text.Encoding.UTF8.GetString(msRecvBuf, 4, len - 4);
				proto = CJsonHelper.Load(text);
				var dict = proto as CDict;
				name = string.Format("{0}{1}{2}{3}", "toc_", dict.Str("typ", ""), '_', dict.Str("key", ""));
				if (SHOW_PROTO) {
					WriteLine("\tRecv[{0}_{1}]:\t{2}\n", dict.Str("typ", ""), dict.Str("key", ""), text);
				}
			} else {
				// Binary messages carry an int id at byte 4 that selects the factory, and an id
				// missing from mCreater throws out of Update. The message then reads its own
				// fields from the position after the id.
				using (BinaryReader br = new BinaryReader(new MemoryStream(msRecvBuf))) {
					br.BaseStream.Position = 4;
					int id = br.ReadInt32();
					var pro = mCreater[id]();
					name = pro.Name;
					proto = pro;
					if (SHOW_PROTO) {
						WriteLine("\tRecv[{0}]...\n", name);
					}
					// A message that fails to load is logged and skipped, and it is neither
					// counted nor dispatched.
					try {
						pro.Load(br);
					} catch (System.Exception ex) {
						Debug.LogError("Proto Error, " + name + " : " + ex.Message);
						continue;
					}
					// A Lua hook that claims the message stops dispatch, though the message is
					// still counted.
					if (LuaHook.CheckHook(HookType.Net_TcpRecv, 0, pro)) {
						proto = null;
					}
				}
			}
			SetProtoCount(name, len);

			if (proto != null) {
				HandleProto(name, proto);
			}
		}
		float now = Time.realtimeSinceStartup;
		// A realtimeSinceStartup outside 0 to 30 days (2592000 s) is treated as a broken clock:
		// the session is dropped for good and false is returned.
		if (now < 0 || now > 3600 * 24 * 30) {
			Debug.LogError("time error! " + now);
			Close();
			ClearConnectId();
			msLastConnectErrorType = ConnectErrorType.StartupTimeTooLong;
			Driver.SendLogServer(1308, "time error! " + now);
			return false;
		}
		if (msPacker != null) {
			if (msPacker.Connected) {
				// With a ping outstanding, the link is kept until msTimeOutTime seconds after the
				// last acknowledged ping was sent. With the default of 60, a ping sent at 110
				// after an acknowledged one sent at 100 is given up at 160, and the packer is then
				// closed below.
				if (msPingSend) {
					if (now >= msLastClientTime + msTimeOutTime) {
						WriteLine("Срок ping истёк!");
						msLastConnectErrorType = ConnectErrorType.PingTimeout;
						Driver.SendLogServer(1310, string.Format("{0}s", msTimeOutTime));
					} else {
						return true;
					}
				} else {
					// A new ping is due 10 seconds after the send time of the last acknowledged
					// ping. It reports fps, max delay, the TCP, server and outside ping times,
					// fight state, UDP ping in ms during a fight, and allocated memory.
					if (now >= msLastClientTime + 10) {
						CDict proto = new CDict();
						proto["fps"] = Driver.LastFps;
						proto["delay"] = Driver.MaxDelayTime;
						proto["tcp_ping"] = PingTime;
						proto["server_ping"] = PingServerTime;
						proto["out_ping"] = PingOutTime;
						bool fight = UIManager.IsBattle();
						proto["fight"] = fight;
						if (fight && Singleton<UDPping>.Instance != null) {
							proto["udp_ping"] = Singleton<UDPping>.Instance.ping * 1000f;
						}
						proto["mem"] = Profiler.GetTotalAllocatedMemory();
						Send(new tos_login_ping {
							client_time = now,
							info = proto,
						});
						// MaxDelayTime restarts so that each report covers one interval.
						Driver.MaxDelayTime = 0;
						msPingSendTime = now;
						msPingSend = true;
						// Starts new network pings to a fixed outside host and to the server host;
						// PingOutTime and PingServerTime read them for the next report.
						msPingOut = new Ping("qq.com");
						msPingServer = new Ping(msServerHost);
					}
					return true;
				}
			} else {
				WriteLine("Разъединение!");
				msLastConnectErrorType = ConnectErrorType.ConnectShutdown;
				Driver.SendLogServer(1311, string.Format(""));
			}
			// Both a ping timeout and a lost socket close the packer. After that, Connected is
			// false and Update returns false until Reconnect succeeds.
			msPacker.Close();
			msPacker = null;
		}
		return false;
	}

	public static void SendPack(CDict proto) {
		// JSON messages take the next msSession as their sid, and the name they are counted under
		// is toc_ followed by typ and key, even though they are sends.
		proto["sid"] = ++msSession;
		string name = string.Format("{0}{1}{2}{3}", "toc_", proto.Str("typ", ""), '_', proto.Str("key", ""));
		string text = CJsonHelper.Save(proto);
		SendTcp(name, text);
	}

	/// <summary>
	/// val is present only when a value is given.
	/// </summary>
	public static void SendMsg(string typ, string key, object value = null) {
		CDict proto = new CDict();
		proto["typ"] = typ;
		proto["key"] = key;
		if (value != null) {
			proto["val"] = value;
		}
		SendPack(proto);
	}

	public static void Send(tos_base proto) {
		// The sid written into the message is what an error reply is matched by in
		// TryLaunchErrorCallBack.
		proto.sid = ++msSessionId;
		SendTcp(proto.Name, proto);
	}

	public static void Send(tos_base proto, Action<toc_player_err_msg> uniqueCallBack) {
		proto.sid = ++msSessionId;
		SendTcp(proto.Name, proto);
		// mErrorMsgCallBackList keeps at most one entry per message name, so a new callback for a
		// name replaces the sid and callback of the earlier one. An error for an older request of
		// the same name then falls back to the tip.
		if (uniqueCallBack == null) {
			return;
		}
		var name = proto.Name;
		bool isExist = false;
		for (int i = 0; i < mErrorMsgCallBackList.Count; ++i) {
			if (mErrorMsgCallBackList[i].msgName == name) {
				mErrorMsgCallBackList[i].sid = proto.sid;
				mErrorMsgCallBackList[i].action = uniqueCallBack;
				isExist = true;
				break;
			}
		}
		if (!isExist) {
			mErrorMsgCallBackList.Add(new ErrorMsgCallBack {
				msgName = proto.Name,
				sid = proto.sid,
				action = uniqueCallBack,
			});
		}
	}

	/// <summary>
	/// An error reply whose sid matches a pending callback goes to that callback; any other shows a
	/// tip built from its code and message.
	/// </summary>
	static void Toc_player_err_msg(toc_player_err_msg proto) {
		if (!TryLaunchErrorCallBack(proto))
			TipsManager.Instance.showTips(Util.GetErrMsg(proto.err_code, proto.err_msg));
	}

	public static bool TryLaunchErrorCallBack(toc_player_err_msg proto)
	{
		bool taken = false;
		// Each entry fires at most once, because its action is cleared before the call. The entry
		// itself stays and is reused by the next Send with a callback for the same name.
		for (int i = 0; i < mErrorMsgCallBackList.Count; ++i) {
			if (mErrorMsgCallBackList[i].sid == proto.sid) {
				var action = mErrorMsgCallBackList[i].action;
				mErrorMsgCallBackList[i].action = null;
				if (action != null) {
					action(proto);
					taken = true;
				}
			}
		}
		return taken;
	}

	static void MaskBuf(byte[] buf1, byte[] buf2, uint id, int size, int off1 = 0, int off2 = 0) {
		// The key comes from id through a multiply and an xor that wrap in uint, and byte j is
		// xored with byte j mod 4 of the key, lowest first. Xor undoes itself, so the same call
		// both masks and unmasks, and buf1 and buf2 may be the same array.
		uint key = id * 2882356121u ^ 305419896u;
		for (int j = 0; j < size; j++) {
			buf2[j + off2] = (byte)(buf1[j + off1] ^ (key >> ((j & 3) * 8)));
		}
	}

	/// <summary>
	/// Adler-32 over buf[offset, end), with end exclusive and defaulting to the array length. Two
	/// sums taken modulo 65521 are packed with s2 high and s1 low, so an empty range returns 1.
	/// </summary>
	static uint Adler32 (byte[] buf, int offset = 0, int end = -1) {
		uint s1 = 1, s2 = 0;
		if (end < 0) {
			end = buf.Length;
		}
		for (int i = offset; i < end; i++) {
			s1 = (s1 + buf[i]) % 65521;
			s2 = (s2 + s1) % 65521;
		}
		return (s2 << 16) + s1;
	}

	static void SendTcp(string name, object proto) {
		// A Lua hook may swallow the message before it is framed, counted or given a send id.
		if (LuaHook.CheckHook(HookType.Net_TcpSend, 0, proto)) {
			return;
		}
		if (SHOW_PROTO) {	
			WriteLine("Send[{0}]:\t{1}\n", name, proto.ToString());
		}
		byte[] buf;
		using (MemoryStream ms = new MemoryStream()) {
			using (BinaryWriter bw = new BinaryWriter(ms)) {
				// The first 4 bytes are skipped and later filled with the checksum. The body is
				// either the binary id followed by the message fields, or the UTF-8 text of a JSON
				// string.
				ms.Position += 4;
				if (proto is tos_base) {
					var pro = proto as tos_base;
					bw.Write(pro.Id);
					pro.Save(bw);
				} else {
					bw.Write(Encoding.UTF8.GetBytes(proto as string));
				}
				bw.Flush();
				// GetBuffer avoids a copy, and the checksum covers byte 4 up to the stream length.
				uint crc32 = Adler32(ms.GetBuffer(), 4, (int)ms.Length);
				ms.Position = 0L;
				bw.Write(crc32);
				bw.Flush();
				SetProtoCount(name, ms.Length);
				buf = ms.ToArray();
			}
		}

		// The whole frame, checksum included, is masked with the next send id. Every frame that
		// reaches this point uses up one id, whether or not it is delivered now.
		MaskBuf(buf, buf, (uint)++msSendId, buf.Length);

		// Queued before sending, so a send that fails or is skipped can be replayed on Reconnect;
		// only the newest MAX_SEND_QUEUE are kept.
		msSendQueue.Enqueue(buf);
		while (msSendQueue.Count > MAX_SEND_QUEUE) {
			msSendQueue.Dequeue();
		}

		// While disconnected, the packet only waits in the queue. For example, if the first send
		// made while down has id 7, msErrorId becomes 7, and at send id 107 the session is cleared
		// so only a new Connect can continue.
		if (!Connected) {
			if (msErrorId <= 0) {
				msErrorId = msSendId;
			}
			if (msSendId >= msErrorId + MAX_SEND_QUEUE) {
				ClearConnectId();
				WriteLine("Сброшено, войдите снова");
				msLastConnectErrorType = ConnectErrorType.SendQueueOverflow;
				Driver.SendLogServer(1309, string.Format("sendId:{0} errorId:{1}", msSendId, msErrorId));
			} else {
				WriteLine("Ошибка соединения, соединитесь снова");
			}
			return;
		}


		// A failed write closes the link and records this id; the packet is already queued for
		// replay.
		if (!msPacker.Send(buf)) {
			msErrorId = msSendId;
			Close();
			msLastConnectErrorType = ConnectErrorType.SendError;
			Driver.SendLogServer(1312, "");
			return;
		}
	}

	public static bool SendUdp(uint rhd, uint rid, tos_base proto) {
		// Needs both an open UDP socket and a live TCP link.
		if (msUdp == null) {
			Debug.LogError("SendUdp err, udp already closed.");
			return false;
		}
		if (!Connected) {
			return false;
		}
		proto.sid = ++msSessionId;
		using (var ms = new MemoryStream()) {
			using (var bw = new BinaryWriter(ms)) {
				// Layout is sid, 4-byte checksum, rhd, rid, message id, then the fields. The
				// checksum covers byte 8 onward, and everything after the clear sid is masked with
				// sid xor the total size.
				bw.Write(proto.sid);
				ms.Position += 4;
				bw.Write(rhd);
				bw.Write(rid);
				bw.Write (proto.Id);
				proto.Save(bw);
				bw.Flush();
				int size = (int) ms.Length;
				// GetBuffer may be longer than the data, so only size bytes are checksummed,
				// masked and sent. The result is true only when the whole datagram went out.
				var buf = ms.GetBuffer();
				uint crc32 = Adler32 (buf, 8, size);
				ms.Position = 4;
				bw.Write(crc32);
				bw.Flush();
				SetProtoCount (proto.Name, size);
				MaskBuf(buf, buf, (uint) (proto.sid ^ size), size - 4, 4, 4);
				return msUdp.Send(buf, size, SocketFlags.None) == size;
			}
		}
	}
	#endregion

	//=================================================================
	//							收消息
	//=================================================================

	static bool HandleProto(string name, object proto) {
		List<MethodInfoObj> list;
		// Names with no handlers are ignored and return false. Handlers run in registration order,
		// and an exception inside one is rethrown unwrapped and skips the handlers after it.
		if (!msProtoHandler.TryGetValue(name, out list)) {
			return false;
		}
		for (int i = 0; i < list.Count; ++i) {
			MethodInfo methodInfo = list[i].methodInfo;
			try {
				methodInfo.Invoke(list[i].obj, new object[] { proto });
			} catch (TargetInvocationException e) {
				throw e.InnerException;
			}
		}
		return true;
	}

	public static void AddAllHandler() {
		// Registers every static Toc_ method, public or not, from every type in the calling
		// assembly, including this class's own Toc_login_ping and Toc_player_err_msg.
		var types = Assembly.GetCallingAssembly().GetTypes();
		foreach (var item in types) {
			AddStaticHandler(item);
		}
	}

	static void AddStaticHandler(Type type) {
		AddHandler(type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static), null);
	}

	public static void AddHandler(object obj) {
		AddHandler(obj.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic), obj);
	}

	static void AddHandler(MethodInfo[] methodInfos, object obj) {
		for (int i = 0; i < methodInfos.Length; ++i) {
			MethodInfo methodInfo = methodInfos[i];
			// Only names starting with Toc_ in exactly that case qualify, and methods marked
			// Obsolete are skipped. The key is the name lower-cased, and it must equal the name
			// Update builds for a message for that handler to run.
			if (methodInfo.Name.StartsWith("Toc_")) {
                bool no = false;
                foreach (object obj1 in methodInfo.GetCustomAttributes(typeof(ObsoleteAttribute), false))
                {
                    if(obj1 is ObsoleteAttribute)
                    {
                        no = true;
						break;
                    }
                }
                if (no) {
                    continue;
                }
				string key = methodInfo.Name.ToLower();
				if (!msProtoHandler.ContainsKey(key)) {
					msProtoHandler[key] = new List<MethodInfoObj>();
				}
				var list = msProtoHandler[key];
				bool add = true;
				// Registering the same object twice adds nothing, while the same method on
				// different objects adds one entry for each.
				for (int j = 0; j < list.Count; j++) {
					if (list[j].obj == obj && list[j].methodInfo == methodInfo) {
						add = false;
						break;
					}
				}
				if (add) {
					msProtoHandler[key].Add(new MethodInfoObj {
						obj = obj,
						methodInfo = methodInfo,
					});
				}
			}
		}
	}

	public static void RemoveHandler(object obj) {
		// Removes every entry belonging to obj under any of its method names, walking backwards so
		// removals do not skip entries. Static handlers, registered with a null obj, are left
		// alone.
		MethodInfo[] methodInfos = obj.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		for (int i = 0; i < methodInfos.Length; ++i) {
			string key = methodInfos[i].Name.ToLower();
			if (msProtoHandler.ContainsKey(key)) {
				for(int j = msProtoHandler[key].Count - 1; j >= 0; j--) {
					if(msProtoHandler[key][j].obj == obj) {
						msProtoHandler[key].RemoveAt(j);
					}
				}
			}
		}
	}

	static void WriteLine(string msg, params object[] args) {
		// Formats only when arguments are given, so plain messages may contain braces.
		if (args.Length > 0) {
			msg = string.Format(msg, args);
		}
		// Anything mentioning login_ping is dropped, which keeps the pings every 10 seconds out of
		// the log.
		if (msg.IndexOf("login_ping", StringComparison.Ordinal) == -1) {
			Debug.LogWarning("[net]" + msg);
		}
	}

	static void Toc_login_ping(toc_login_ping proto) {
		float now = Time.realtimeSinceStartup;
		// Compares the client time passed since the previous reply's client_time with the server
		// time passed between the two replies. The gap may be at most this round trip plus the
		// previous one, with 0.1 s of slack. For example, a previous ping sent at 100 with
		// server_time 5000, this one sent at 110 and answered at 110.2 with server_time 5010.1,
		// and a previous round trip of 0.2 give diff 10.2 - 10.1 = 0.1 against a limit of 0.4, so
		// the check passes.
		if (msLastServerTime != 0 && proto.server_time != 0) {
			float maxDiff = now - proto.client_time + msLastPingTime;
			float diff = now - msLastClientTime - (proto.server_time - msLastServerTime);
			if (diff > maxDiff + 0.1f || diff < -0.1f) {
				Debug.LogError("ping time error! " + diff);
				Close();
				ClearConnectId();
				msLastConnectErrorType = ConnectErrorType.PingTimeError;
				Driver.SendLogServer(1307, "ping time error! " + diff);
			}
		}
		// Storing client_time rather than now makes the next ping due 10 seconds after this one
		// was sent.
		msPingSend = false;
		msLastPingTime = now - proto.client_time;
		msLastClientTime = proto.client_time;
		msLastServerTime = proto.server_time;
	}

	static int _getPing(Ping ping, ref int time) {
		// With no ping started, the stored value is kept; a finished ping stores its own time. A
		// pending ping reports at least the milliseconds since the last report was sent, so the
		// figure grows until the ping completes.
		if (ping == null) {
			return time;
		}
		if (ping.isDone) {
			return time = ping.time;
		}
		return time = Math.Max(time, (int)((Time.realtimeSinceStartup - msPingSendTime) * 1000));
	}

	public static bool Connected {
		// Only TCP counts here, and UDP sending and receiving also require it.
		get { return msPacker != null && msPacker.Connected; }
	}

	public static bool UDPConnected {
		// True once a UDP socket exists, since UDP has no handshake.
		get { return msUdp != null; }
	}

	public static bool CanReconnect {
		get { return msConnectId >= 0; }
	}

	public static uint SessionId {
		get { return msSessionId; }
	}

	public static int PingTime {
		get {
			// Round trip in ms; while a ping is outstanding, it is at least the time waited so
			// far.
			if (!msPingSend) {
				return (int)(msLastPingTime * 1000);
			}
			return (int)(Mathf.Max(msLastPingTime, Time.realtimeSinceStartup - msPingSendTime) * 1000);
		}
	}

	public static int PingOutTime {
		get { return _getPing(msPingOut, ref msPingOutTime); }
	}

	public static int PingServerTime {
		get { return _getPing(msPingServer, ref msPingServerTime); }
	}

	public static float TimeOutTime {
		set { msTimeOutTime = value; }
	}

	public static bool EnableForwarding {
		get { return msEnableForwarding; }
		set { msEnableForwarding = value; }
	}

	public static ConnectErrorType LastConnectErrorType {
		get { return msLastConnectErrorType; }
	}

	#region	【协议注册】
	/// <summary>
	/// Runs once before any member is used: fills the binary message factory table, then allocates
	/// the UDP ring.
	/// </summary>
	static NetLayer() {
		mCreater[65537] = () => new toc_login_verify_old();
		mCreater[65538] = () => new toc_login_create();
		mCreater[65539] = () => new toc_login_select();
		mCreater[65540] = () => new toc_login_ping();
		mCreater[65541] = () => new toc_login_verify();
		mCreater[65542] = () => new toc_login_random_name();
		mCreater[131073] = () => new toc_player_exe_lua();
		mCreater[131074] = () => new toc_player_view_player();
		mCreater[131075] = () => new toc_player_err_msg();
		mCreater[131076] = () => new toc_player_item_equip_data();
		mCreater[131077] = () => new toc_player_buy_item();
		mCreater[131078] = () => new toc_player_equip_item();
		mCreater[131079] = () => new toc_player_buy_equip_bag();
		mCreater[131080] = () => new toc_player_set_default_role();
		mCreater[131081] = () => new toc_player_equip_bag();
		mCreater[131082] = () => new toc_player_chat();
		mCreater[131083] = () => new toc_player_chat_msg();
		mCreater[131084] = () => new toc_player_audio();
		mCreater[131085] = () => new toc_player_rank_list();
		mCreater[131086] = () => new toc_player_notice();
		mCreater[131087] = () => new toc_player_weapon_strengthen_data();
		mCreater[131088] = () => new toc_player_weapon_train_info();
		mCreater[131089] = () => new toc_player_start_weapon_train();
		mCreater[131090] = () => new toc_player_stop_weapon_train();
		mCreater[131091] = () => new toc_player_weapon_awaken();
		mCreater[131092] = () => new toc_player_upgrade_weapon_strengthen_state();
		mCreater[131093] = () => new toc_player_win_stage();
		mCreater[131094] = () => new toc_player_mail_list();
		mCreater[131096] = () => new toc_player_del_mail();
		mCreater[131097] = () => new toc_player_new_mail();
		mCreater[131099] = () => new toc_player_send_mail_gift();
		mCreater[131100] = () => new toc_player_use_exchange_code();
		mCreater[131101] = () => new toc_player_my_ranks();
		mCreater[131102] = () => new toc_player_friend_ranklist();
		mCreater[131103] = () => new toc_player_ranklist_reward();
		mCreater[131104] = () => new toc_player_room_invitelist();
		mCreater[131105] = () => new toc_player_signin_data();
		mCreater[131106] = () => new toc_player_sign_in();
		mCreater[131107] = () => new toc_player_welfare_data();
		mCreater[131108] = () => new toc_player_get_welfare_reward();
		mCreater[131109] = () => new toc_player_gm();
		mCreater[131110] = () => new toc_player_weapon_strengthen_info();
		mCreater[131111] = () => new toc_player_set_icon();
		mCreater[131112] = () => new toc_player_game_reward();
		mCreater[131113] = () => new toc_player_double_game_reward();
		mCreater[131114] = () => new toc_player_default_fight_roles();
		mCreater[131116] = () => new toc_player_critical_msg();
		mCreater[131119] = () => new toc_player_rename();
		mCreater[131120] = () => new toc_player_use_item();
		mCreater[131121] = () => new toc_player_buff_list();
		mCreater[131122] = () => new toc_player_compound();
		mCreater[131123] = () => new toc_player_room_list();
		mCreater[131124] = () => new toc_player_test_accessory_meterial();
		mCreater[131125] = () => new toc_player_equip_weapon_accessory();
		mCreater[131126] = () => new toc_player_unequip_weapon_accessory();
		mCreater[131127] = () => new toc_player_buyback_weapon_accessory();
		mCreater[131128] = () => new toc_player_first_recharge_welfare();
		mCreater[131129] = () => new toc_player_first_recharge_data();
		mCreater[131131] = () => new toc_player_recharge_welfare_list();
		mCreater[131132] = () => new toc_player_exchange_list();
		mCreater[131133] = () => new toc_player_exchange();
		mCreater[131134] = () => new toc_player_exchange_num();
		mCreater[131136] = () => new toc_player_recharge_info();
		mCreater[131137] = () => new toc_player_recharge_associator_info();
		mCreater[131138] = () => new toc_player_recharge_switch();
		mCreater[131139] = () => new toc_player_lottery();
		mCreater[131140] = () => new toc_player_get_lottery_rank();
		mCreater[131141] = () => new toc_player_lottery_message();
		mCreater[131142] = () => new toc_player_new_lottery();
		mCreater[131143] = () => new toc_player_new_exchange_lottery();
		mCreater[131144] = () => new toc_player_channel_list();
		mCreater[131145] = () => new toc_player_exchange_points();
		mCreater[131146] = () => new toc_player_event_list();
		mCreater[131148] = () => new toc_player_cash_gain_info();
		mCreater[131149] = () => new toc_player_friend_rcmnd_list();
		mCreater[131150] = () => new toc_player_friend_data();
		mCreater[131151] = () => new toc_player_friend_msg();
		mCreater[131154] = () => new toc_player_add_friend();
		mCreater[131155] = () => new toc_player_del_friend();
		mCreater[131156] = () => new toc_player_agree_fan();
		mCreater[131157] = () => new toc_player_refuse_fan();
		mCreater[131158] = () => new toc_player_add_black();
		mCreater[131159] = () => new toc_player_del_black();
		mCreater[131160] = () => new toc_player_getdata();
		mCreater[131161] = () => new toc_player_repair_weapons();
		mCreater[131162] = () => new toc_player_game_reward_times();
		mCreater[131163] = () => new toc_player_blackmarket_notice();
		mCreater[131164] = () => new toc_player_blackmarket_list();
		mCreater[131166] = () => new toc_player_mall_record();
		mCreater[131168] = () => new toc_player_get_zone_info();
		mCreater[131169] = () => new toc_player_edit_zone();
		mCreater[131170] = () => new toc_player_achievement_data();
		mCreater[131171] = () => new toc_player_achieve_update();
		mCreater[131172] = () => new toc_player_achieve_add();
		mCreater[131173] = () => new toc_player_get_achieve_reward();
		mCreater[131174] = () => new toc_player_set_chenghao();
		mCreater[131175] = () => new toc_player_trigger_guide();
		mCreater[131176] = () => new toc_player_server_value();
		mCreater[131177] = () => new toc_player_survival_data();
		mCreater[131178] = () => new toc_player_eventlist();
		mCreater[131179] = () => new toc_player_take_event_reward();
		mCreater[131180] = () => new toc_player_client_value();
		mCreater[131182] = () => new toc_player_mission_data();
		mCreater[131183] = () => new toc_player_modify_mission();
		mCreater[131184] = () => new toc_player_get_mission_reward();
		mCreater[131185] = () => new toc_player_offline_chat_msg();
		mCreater[131187] = () => new toc_player_is_oldplayer();
		mCreater[131189] = () => new toc_player_get_oldplayer_gift_info();
		mCreater[131190] = () => new toc_player_use_giftbag();
		mCreater[131192] = () => new toc_player_stage_survival_data();
		mCreater[131193] = () => new toc_player_stage_star();
		mCreater[131195] = () => new toc_player_game_time_today();
		mCreater[131196] = () => new toc_player_anti_addiction();
		mCreater[131198] = () => new toc_player_options();
		mCreater[131203] = () => new toc_player_tag_list();
		mCreater[131204] = () => new toc_player_update_tag();
		mCreater[131206] = () => new toc_player_item_transform();
		mCreater[131207] = () => new toc_player_flop_reward();
		mCreater[131208] = () => new toc_player_new_lottery_show();
		mCreater[131209] = () => new toc_player_close_agent();
		mCreater[131210] = () => new toc_player_hero_card_data();
		mCreater[131211] = () => new toc_player_take_hero_card_reward();
		mCreater[131212] = () => new toc_player_set_titles();
		mCreater[131213] = () => new toc_player_subtype_room_list();
		mCreater[131214] = () => new toc_player_diamond2eventcoin_002();
		mCreater[131215] = () => new toc_player_available_channel();
		mCreater[131216] = () => new toc_player_timelimit_gift();
		mCreater[131217] = () => new toc_player_timelimit_gift_buy();
		mCreater[131218] = () => new toc_player_timelimit_gift_time();
		mCreater[131219] = () => new toc_player_foundation_data();
		mCreater[131220] = () => new toc_player_get_foundation_reward();
		mCreater[131221] = () => new toc_player_set_hero_sex();
		mCreater[131222] = () => new toc_player_weapon_accessory_data();
		mCreater[131223] = () => new toc_player_weapon_accessories();
		mCreater[131224] = () => new toc_player_phased_purchase_data();
		mCreater[131225] = () => new toc_player_phased_item_update();
		mCreater[131226] = () => new toc_player_phased_item_new();
		mCreater[131227] = () => new toc_player_phased_item_del();
		mCreater[131228] = () => new toc_player_unequip_decoration();
		mCreater[131229] = () => new toc_player_icon_url_data();
		mCreater[131230] = () => new toc_player_add_icon_url();
		mCreater[131231] = () => new toc_player_set_icon_url();
		mCreater[131232] = () => new toc_player_del_icon_url();
		mCreater[131233] = () => new toc_player_match_punish_data();
		mCreater[131235] = () => new toc_player_social_join_media();
		mCreater[131237] = () => new toc_player_social_invitor_name();
		mCreater[131238] = () => new toc_player_social_bind_invite_code();
		mCreater[131239] = () => new toc_player_phone_register();
		mCreater[131240] = () => new toc_player_phone_verify();
		mCreater[131241] = () => new toc_player_phone_code();
		mCreater[131242] = () => new toc_player_phone_info();
		mCreater[131243] = () => new toc_player_social_invite_friend();
		mCreater[131245] = () => new toc_player_is_old_player();
		mCreater[131246] = () => new toc_player_talent_data();
		mCreater[131247] = () => new toc_player_learn_talent();
		mCreater[131248] = () => new toc_player_exchange_talent();
		mCreater[131249] = () => new toc_player_reset_talent();
		mCreater[131250] = () => new toc_player_treasure_info();
		mCreater[131251] = () => new toc_player_treasure_join_info();
		mCreater[131252] = () => new toc_player_treasure_join();
		mCreater[131253] = () => new toc_player_friend_data_by_page();
		mCreater[131254] = () => new toc_player_fans_data_by_page();
		mCreater[131255] = () => new toc_player_black_data_by_page();
		mCreater[131256] = () => new toc_player_vip_weekly_gift_state();
		mCreater[131257] = () => new toc_player_vip_get_weekly_gift();
		mCreater[131258] = () => new toc_player_bind_account();
		mCreater[131259] = () => new toc_player_bind_account_reward();
		mCreater[131260] = () => new toc_player_bind_account_query_rewarded();
		mCreater[196609] = () => new toc_item_new();
		mCreater[196610] = () => new toc_item_update();
		mCreater[196611] = () => new toc_item_del();
		mCreater[262145] = () => new toc_fight_base();
		mCreater[262146] = () => new toc_fight_msg();
		mCreater[262147] = () => new toc_fight_leave();
		mCreater[262148] = () => new toc_fight_move();
		mCreater[262150] = () => new toc_fight_equip_info();
		mCreater[262151] = () => new toc_fight_fire();
		mCreater[262153] = () => new toc_fight_del_drop_item();
		mCreater[262154] = () => new toc_fight_add_drop_item();
		mCreater[262155] = () => new toc_fight_drop_list();
		mCreater[262156] = () => new toc_fight_start_set_bomb();
		mCreater[262157] = () => new toc_fight_stop_set_bomb();
		mCreater[262158] = () => new toc_fight_set_bomb();
		mCreater[262159] = () => new toc_fight_start_defuse_bomb();
		mCreater[262160] = () => new toc_fight_stop_defuse_bomb();
		mCreater[262161] = () => new toc_fight_defuse_bomb();
		mCreater[262162] = () => new toc_fight_bomb_burst();
		mCreater[262164] = () => new toc_fight_atk();
		mCreater[262165] = () => new toc_fight_reload();
		mCreater[262167] = () => new toc_fight_jump();
		mCreater[262168] = () => new toc_fight_stand();
		mCreater[262169] = () => new toc_fight_crouch();
		mCreater[262170] = () => new toc_fight_fixbullet();
		mCreater[262171] = () => new toc_fight_enter();
		mCreater[262172] = () => new toc_fight_game_info();
		mCreater[262173] = () => new toc_fight_join();
		mCreater[262174] = () => new toc_fight_actorprop();
		mCreater[262175] = () => new toc_fight_actorstate();
		mCreater[262176] = () => new toc_fight_use_skill();
		mCreater[262177] = () => new toc_fight_maul_heavily();
		mCreater[262178] = () => new toc_fight_actor_die();
		mCreater[262179] = () => new toc_fight_state();
		mCreater[262180] = () => new toc_fight_stat_info();
		mCreater[262181] = () => new toc_fight_chat();
		mCreater[262182] = () => new toc_fight_hit();
		mCreater[262184] = () => new toc_fight_join_spectator();
		mCreater[262185] = () => new toc_fight_leave_spectator();
		mCreater[262186] = () => new toc_fight_can_vote_kick();
		mCreater[262187] = () => new toc_fight_begin_vote_kick();
		mCreater[262188] = () => new toc_fight_vote_kick();
		mCreater[262189] = () => new toc_fight_vote_kick_result();
		mCreater[262190] = () => new toc_fight_start_rescue();
		mCreater[262191] = () => new toc_fight_stop_rescue();
		mCreater[262192] = () => new toc_fight_achieve();
		mCreater[262193] = () => new toc_fight_actor_rescued();
		mCreater[262194] = () => new toc_fight_survival_use_revivecoin();
		mCreater[262195] = () => new toc_fight_survival_revive();
		mCreater[262196] = () => new toc_fight_survival_need_revivecoin();
		mCreater[262197] = () => new toc_fight_survival_state();
		mCreater[262198] = () => new toc_fight_survival_expenditure();
		mCreater[262200] = () => new toc_fight_hide_state();
		mCreater[262201] = () => new toc_fight_select_disguise();
		mCreater[262202] = () => new toc_fight_praise();
		mCreater[262203] = () => new toc_fight_atk_wrong();
		mCreater[262205] = () => new toc_fight_scene_items();
		mCreater[262206] = () => new toc_fight_total_scene_items();
		mCreater[262207] = () => new toc_fight_game_result();
		mCreater[262208] = () => new toc_fight_throw_weapon();
		mCreater[262209] = () => new toc_fight_arena_begin_info();
		mCreater[262210] = () => new toc_fight_arena_end_info();
		mCreater[262212] = () => new toc_fight_bomb_info();
		mCreater[262213] = () => new toc_fight_score();
		mCreater[262214] = () => new toc_fight_king_camp();
		mCreater[262215] = () => new toc_fight_king_solo();
		mCreater[262216] = () => new toc_fight_weapon_motion();
		mCreater[262218] = () => new toc_fight_game_shop();
		mCreater[262220] = () => new toc_fight_defend_state();
		mCreater[262221] = () => new toc_fight_weapon_awaken_skill();
		mCreater[262222] = () => new toc_fight_whether2human();
		mCreater[262223] = () => new toc_fight_start_zombie2human();
		mCreater[262224] = () => new toc_fight_select_equip();
		mCreater[262225] = () => new toc_fight_select_zombie();
		mCreater[262226] = () => new toc_fight_actor_life();
		mCreater[262227] = () => new toc_fight_actor_god_end();
		mCreater[262228] = () => new toc_fight_actor_buff_list();
		mCreater[262229] = () => new toc_fight_actor_pos();
		mCreater[262230] = () => new toc_fight_actor_fight_level();
		mCreater[262231] = () => new toc_fight_change_role();
		mCreater[262232] = () => new toc_fight_actor_immune();
		mCreater[262233] = () => new toc_fight_actor_type();
		mCreater[262234] = () => new toc_fight_update_actor_type();
		mCreater[262235] = () => new toc_fight_actor2big_head_king();
		mCreater[262236] = () => new toc_fight_final_time();
		mCreater[262237] = () => new toc_fight_ai_action();
		mCreater[262238] = () => new toc_fight_attack_failed();
		mCreater[262239] = () => new toc_fight_select_role();
		mCreater[262240] = () => new toc_fight_hero_time();
		mCreater[262241] = () => new toc_fight_ghost_jump();
		mCreater[262242] = () => new toc_fight_team_hero_level();
		mCreater[262243] = () => new toc_fight_rush_done();
		mCreater[262244] = () => new toc_fight_ai_skill();
		mCreater[262245] = () => new toc_fight_dota_camp_info();
		mCreater[262246] = () => new toc_fight_dota_state();
		mCreater[262247] = () => new toc_fight_energy();
		mCreater[262248] = () => new toc_fight_round_best();
		mCreater[262250] = () => new toc_fight_play_animation();
		mCreater[262251] = () => new toc_fight_game_start_time();
		mCreater[262252] = () => new toc_fight_role_select_list();
		mCreater[262253] = () => new toc_fight_record();
		mCreater[262254] = () => new toc_fight_wait_time();
		mCreater[262255] = () => new toc_fight_select_buff();
		mCreater[262257] = () => new toc_fight_fixpos();
		mCreater[262258] = () => new toc_fight_throw_cfour();
		mCreater[262259] = () => new toc_fight_occupy();
		mCreater[262260] = () => new toc_fight_halo_list();
		mCreater[262261] = () => new toc_fight_poweron();
		mCreater[262262] = () => new toc_fight_poweroff();
		mCreater[262264] = () => new toc_fight_change_spectator();
		mCreater[262265] = () => new toc_fight_spectator_record();
		mCreater[262266] = () => new toc_fight_camp_superheros();
		mCreater[262267] = () => new toc_fight_finish_transport();
		mCreater[262268] = () => new toc_fight_transporting_list();
		mCreater[262269] = () => new toc_fight_skill_cd();
		mCreater[262270] = () => new toc_fight_animation_time();
		mCreater[262272] = () => new toc_fight_fly();
		mCreater[262273] = () => new toc_fight_treasure_score();
		mCreater[262274] = () => new toc_fight_treasure_changed();
		mCreater[262275] = () => new toc_fight_treasure_keeper();
		mCreater[262276] = () => new toc_fight_treasure_add();
		mCreater[262277] = () => new toc_fight_actor2spy();
		mCreater[262278] = () => new toc_fight_rand_equip_list();
		mCreater[262283] = () => new toc_fight_actor2spy_end();
		mCreater[262284] = () => new toc_fight_actor2spy_auto();
		mCreater[393229] = () => new toc_room_chat_msg();
		mCreater[393231] = () => new toc_room_invite();
		mCreater[393232] = () => new toc_room_info();
		mCreater[393237] = () => new toc_room_survival_leader();
		mCreater[393238] = () => new toc_room_leave_room();
		mCreater[393241] = () => new toc_room_clientstop();
		mCreater[393243] = () => new toc_room_match_time();
		mCreater[393244] = () => new toc_room_corpsmatch_give_up();
		mCreater[393245] = () => new toc_room_notice_leave();
		mCreater[393247] = () => new toc_room_match_punished();
		mCreater[458753] = () => new toc_corps_create_corps();
		mCreater[458756] = () => new toc_corps_data();
		mCreater[458757] = () => new toc_corps_get_list();
		mCreater[458758] = () => new toc_corps_apply_enter();
		mCreater[458759] = () => new toc_corps_agree_apply();
		mCreater[458760] = () => new toc_corps_refuse_apply();
		mCreater[458761] = () => new toc_corps_quit();
		mCreater[458762] = () => new toc_corps_change_icon();
		mCreater[458763] = () => new toc_corps_update_notice();
		mCreater[458764] = () => new toc_corps_change_member_type();
		mCreater[458765] = () => new toc_corps_set_leader();
		mCreater[458766] = () => new toc_corps_kick_member();
		mCreater[458767] = () => new toc_corps_dismiss();
		mCreater[458768] = () => new toc_corps_message();
		mCreater[458769] = () => new toc_corps_view_info();
		mCreater[458770] = () => new toc_corps_notify_apply();
		mCreater[458771] = () => new toc_corps_notify_members();
		mCreater[458772] = () => new toc_corps_notify_infos();
		mCreater[458773] = () => new toc_corps_notify_logs();
		mCreater[458774] = () => new toc_corps_donate_tribute();
		mCreater[458775] = () => new toc_corps_upgrade_level();
		mCreater[458776] = () => new toc_corps_getlotterycounts();
		mCreater[458777] = () => new toc_corps_openlottery();
		mCreater[458778] = () => new toc_corps_uselottery();
		mCreater[458779] = () => new toc_corps_buylotterybox();
		mCreater[458780] = () => new toc_corps_donate_info();
		mCreater[458781] = () => new toc_corps_enter_mall();
		mCreater[458782] = () => new toc_corps_buymallbox();
		mCreater[458783] = () => new toc_corps_mallbid();
		mCreater[458784] = () => new toc_corps_mission_data();
		mCreater[458785] = () => new toc_corps_notify_mission();
		mCreater[458786] = () => new toc_corps_get_activeness_reward();
		mCreater[458787] = () => new toc_corps_open_instance();
		mCreater[458790] = () => new toc_corps_recmd_list();
		mCreater[458791] = () => new toc_corps_get_hurt_list();
		mCreater[458792] = () => new toc_corps_change_name();
		mCreater[458793] = () => new toc_corps_member_list();
		mCreater[458794] = () => new toc_corps_apply_list();
		mCreater[524289] = () => new toc_corpsmatch_score_info();
		mCreater[524290] = () => new toc_corpsmatch_stage();
		mCreater[524291] = () => new toc_corpsmatch_group_score();
		mCreater[524293] = () => new toc_corpsmatch_is_registered();
		mCreater[524294] = () => new toc_corpsmatch_register_num();
		mCreater[524295] = () => new toc_corpsmatch_timeline();
		mCreater[524296] = () => new toc_corpsmatch_vote();
		mCreater[524297] = () => new toc_corpsmatch_vote_result();
		mCreater[524298] = () => new toc_corpsmatch_matchtable();
		mCreater[524299] = () => new toc_corpsmatch_last_result();
		mCreater[524300] = () => new toc_corpsmatch_match_info();
		mCreater[524301] = () => new toc_corpsmatch_room();
		mCreater[524302] = () => new toc_corpsmatch_record();
		mCreater[524303] = () => new toc_corpsmatch_last_record();
		mCreater[524304] = () => new toc_corpsmatch_match_list();
		mCreater[524305] = () => new toc_corpsmatch_result();
		mCreater[524306] = () => new toc_corpsmatch_full();
		mCreater[524307] = () => new toc_corpsmatch_top16();
		mCreater[589826] = () => new toc_master_agree_apply();
		mCreater[589827] = () => new toc_master_apprentice_info();
		mCreater[589828] = () => new toc_master_kick_master();
		mCreater[589829] = () => new toc_master_rcmnd_master_list();
		mCreater[589830] = () => new toc_master_apply_master_list();
		mCreater[589831] = () => new toc_master_notice();
		mCreater[589832] = () => new toc_master_master_welfare();
		mCreater[589833] = () => new toc_master_get_master_welfare();
		mCreater[589834] = () => new toc_master_has_welfare_apply();
		mCreater[589835] = () => new toc_master_tree();
		mCreater[589836] = () => new toc_master_double_exp();
		mCreater[589837] = () => new toc_master_grade();
		mCreater[589838] = () => new toc_master_grade_drawgif();
		mCreater[589839] = () => new toc_master_grade_get_point();
		mCreater[589840] = () => new toc_master_grade_isdraw();
		mCreater[589841] = () => new toc_master_grade_has_welfare();
		mCreater[589842] = () => new toc_master_put_weapon_to_arsenal();
		mCreater[589843] = () => new toc_master_borrow_weapon();
		mCreater[589844] = () => new toc_master_arsenal();
		mCreater[655361] = () => new toc_legion_create_legion();
		mCreater[655364] = () => new toc_legion_data();
		mCreater[655365] = () => new toc_legion_get_list();
		mCreater[655366] = () => new toc_legion_get_member_list();
		mCreater[655367] = () => new toc_legion_apply_enter();
		mCreater[655368] = () => new toc_legion_agree_apply();
		mCreater[655369] = () => new toc_legion_refuse_apply();
		mCreater[655370] = () => new toc_legion_quit();
		mCreater[655371] = () => new toc_legion_change_icon();
		mCreater[655372] = () => new toc_legion_update_notice();
		mCreater[655373] = () => new toc_legion_change_corps_post();
		mCreater[655374] = () => new toc_legion_set_leader();
		mCreater[655375] = () => new toc_legion_kick_corps();
		mCreater[655376] = () => new toc_legion_dismiss();
		mCreater[655377] = () => new toc_legion_message();
		mCreater[655378] = () => new toc_legion_view_info();
		mCreater[655379] = () => new toc_legion_notify_apply();
		mCreater[655380] = () => new toc_legion_notify_corps();
		mCreater[655381] = () => new toc_legion_notify_infos();
		mCreater[655382] = () => new toc_legion_notify_logs();
		mCreater[655383] = () => new toc_legion_enlarge_capacity();
		mCreater[720897] = () => new toc_legionwar_data();
		mCreater[720898] = () => new toc_legionwar_fighter_ranks();
		mCreater[720899] = () => new toc_legionwar_set_mass_order();
		mCreater[720900] = () => new toc_legionwar_my_info();
		mCreater[720901] = () => new toc_legionwar_get_reward();
		mCreater[720902] = () => new toc_legionwar_my_territory_info();
		mCreater[720903] = () => new toc_legionwar_start_match();
		mCreater[720904] = () => new toc_legionwar_territory_info();
		mCreater[720905] = () => new toc_legionwar_legion_officers();
		mCreater[720906] = () => new toc_legionwar_eminentors();
		mCreater[720907] = () => new toc_legionwar_corps_ranks();
		mCreater[786433] = () => new toc_family_add_family();
		mCreater[786434] = () => new toc_family_agree_family();
		mCreater[786435] = () => new toc_family_del_family();
		mCreater[786436] = () => new toc_family_family_list();
		mCreater[786437] = () => new toc_family_update_family();
		mCreater[786438] = () => new toc_family_family_apply_info();
		mCreater[786439] = () => new toc_family_open_family_pos();
		mCreater[851969] = () => new toc_record_history_list();
		mCreater[851975] = () => new toc_record_message();
		mCreater[917505] = () => new toc_microblog_my_data();
		mCreater[917506] = () => new toc_microblog_view_player();
		mCreater[917507] = () => new toc_microblog_blog_list();
		mCreater[917508] = () => new toc_microblog_feed_list();
		mCreater[917509] = () => new toc_microblog_comment_list();
		mCreater[917510] = () => new toc_microblog_add_blog();
		mCreater[917511] = () => new toc_microblog_del_blog();
		mCreater[917512] = () => new toc_microblog_praise_blog();
		mCreater[917513] = () => new toc_microblog_cancel_praise();
		mCreater[917514] = () => new toc_microblog_comment_blog();
		mCreater[917515] = () => new toc_microblog_del_comment();
		mCreater[917516] = () => new toc_microblog_add_follow();
		mCreater[917517] = () => new toc_microblog_del_follow();
		mCreater[917518] = () => new toc_microblog_add_black();
		mCreater[917519] = () => new toc_microblog_del_black();

		Init();
	}
    #endregion
}
