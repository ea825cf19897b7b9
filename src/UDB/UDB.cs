using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;

namespace UDB {
    /// <summary>
    /// Debug channel: a TCP client of the UDB server on 127.0.0.1 at the given port. It reports the
    /// status text, forwards the log, and runs the scripts the server sends. A frame is an int32 body
    /// length, an int32 NetProto, then the UTF-8 body; a missing server leaves the channel idle.
    /// </summary>
    public class UDB {
        const string Host = "127.0.0.1";

        readonly int mPort;
        readonly object mSendLock = new object();
        readonly Queue<KeyValuePair<NetProto, string>> mRecvQueue = new Queue<KeyValuePair<NetProto, string>>();
        TcpClient mClient;
        BinaryWriter mWriter;
        Func<string, string> mScriptProcess;

        public string StstusText = "";

        public UDB(int port) {
            mPort = port;
        }

        public void SetScriptProcess(Func<string, string> process) {
            mScriptProcess = process;
        }

        public void Start() {
            if (mClient != null) {
                return;
            }
            var client = new TcpClient();
            mClient = client;
            new Thread(() => Run(client)) { IsBackground = true, Name = "UDB" }.Start();
        }

        public void Close() {
            var client = mClient;
            mClient = null;
            lock (mSendLock) {
                mWriter = null;
            }
            if (client != null) {
                client.Close();
            }
        }

        public void ReportToServer() {
            Send(NetProto.Report, StstusText);
        }

        public void LogCallBack(string condition, string stackTrace, LogType type) {
            Send(NetProto.PushLog, type + ": " + condition + (type == LogType.Log ? "" : "\n" + stackTrace));
        }

        /// <summary>
        /// Runs the received commands on the main thread, one frame at a time, for as long as the
        /// owner lives.
        /// </summary>
        public IEnumerator UpdateCallback() {
            while (true) {
                while (true) {
                    KeyValuePair<NetProto, string> cmd;
                    lock (mRecvQueue) {
                        if (mRecvQueue.Count == 0) {
                            break;
                        }
                        cmd = mRecvQueue.Dequeue();
                    }
                    Process(cmd.Key, cmd.Value);
                }
                yield return null;
            }
        }

        void Process(NetProto proto, string body) {
            switch (proto) {
                case NetProto.Test:
                    Send(NetProto.Test, body);
                    break;
                case NetProto.Report:
                    ReportToServer();
                    break;
                case NetProto.Script:
                    string result;
                    try {
                        result = mScriptProcess != null ? mScriptProcess(body) : "no script process";
                    } catch (Exception e) {
                        result = "error: " + e.Message;
                    }
                    Send(NetProto.Script, result);
                    break;
                default:
                    Send(proto, "unsupported");
                    break;
            }
        }

        void Run(TcpClient client) {
            try {
                client.Connect(Host, mPort);
                var stream = client.GetStream();
                lock (mSendLock) {
                    if (mClient != client) {
                        return;
                    }
                    mWriter = new BinaryWriter(stream, new UTF8Encoding(false));
                }
                ReportToServer();
                var reader = new BinaryReader(stream);
                while (mClient == client) {
                    int len = reader.ReadInt32();
                    var proto = (NetProto)reader.ReadInt32();
                    string body = Encoding.UTF8.GetString(reader.ReadBytes(len));
                    lock (mRecvQueue) {
                        mRecvQueue.Enqueue(new KeyValuePair<NetProto, string>(proto, body));
                    }
                }
            } catch (Exception) {
                // No server, or it went away: the channel stays idle until the next Start.
            } finally {
                if (mClient == client) {
                    Close();
                }
            }
        }

        void Send(NetProto proto, string body) {
            lock (mSendLock) {
                if (mWriter == null) {
                    return;
                }
                byte[] bytes = Encoding.UTF8.GetBytes(body ?? "");
                try {
                    mWriter.Write(bytes.Length);
                    mWriter.Write((int)proto);
                    mWriter.Write(bytes);
                    mWriter.Flush();
                } catch (Exception) {
                    mWriter = null;
                }
            }
        }
    }
}
