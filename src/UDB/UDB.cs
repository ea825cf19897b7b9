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
    /// status text, forwards the log, and answers the server's commands on the scene. A frame is an
    /// int32 body length, an int32 NetProto, then the UTF-8 body; a missing server leaves the channel
    /// idle. Paths name objects from a root ("UIRoot/Root/PanelHall"), fields are tab-separated:
    /// GetChildren PATH (empty: the roots) answers "name\tactive" a line; SetActive PATH\t1|0;
    /// GetComponents PATH answers a type name a line; SetComponentField PATH\tTYPE\tMEMBER\tVALUE;
    /// Screenshot answers a PNG of the screen in base64; PushLog 0|1 stops or resumes the log;
    /// BinFile FILE answers its bytes in base64, OpenPath DIR its entries a line ("/" ends a folder);
    /// ListClient and Connect answer the status text. Errors answer "error: ...".
    /// </summary>
    public class UDB {
        const string Host = "127.0.0.1";

        readonly int mPort;
        readonly object mSendLock = new object();
        readonly Queue<KeyValuePair<NetProto, string>> mRecvQueue = new Queue<KeyValuePair<NetProto, string>>();
        TcpClient mClient;
        BinaryWriter mWriter;
        Func<string, string> mScriptProcess;
        bool mPushLog = true;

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
            if (!mPushLog) {
                return;
            }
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
            string result;
            switch (proto) {
                case NetProto.Test:
                    Send(NetProto.Test, body);
                    break;
                case NetProto.Report:
                    ReportToServer();
                    break;
                case NetProto.Script:
                    try {
                        result = mScriptProcess != null ? mScriptProcess(body) : "no script process";
                    } catch (Exception e) {
                        result = "error: " + e.Message;
                    }
                    Send(NetProto.Script, result);
                    break;
                default:
                    try {
                        result = Answer(proto, body.Split('\t'));
                    } catch (Exception e) {
                        result = "error: " + e.Message;
                    }
                    Send(proto, result);
                    break;
            }
        }

        string Answer(NetProto proto, string[] args) {
            switch (proto) {
                case NetProto.ListClient:
                case NetProto.Connect:
                    return StstusText;
                case NetProto.PushLog:
                    mPushLog = args[0] != "0";
                    return mPushLog ? "1" : "0";
                case NetProto.GetChildren: {
                    var lines = new StringBuilder();
                    foreach (Transform child in Children(args[0])) {
                        lines.Append(child.name).Append('\t').Append(child.gameObject.activeSelf ? 1 : 0).Append('\n');
                    }
                    return lines.ToString();
                }
                case NetProto.SetActive:
                    FindObject(args[0]).gameObject.SetActive(args[1] == "1");
                    return "ok";
                case NetProto.GetComponents: {
                    var lines = new StringBuilder();
                    foreach (Component c in FindObject(args[0]).GetComponents(typeof(Component))) {
                        lines.Append(c.GetType().Name).Append('\n');
                    }
                    return lines.ToString();
                }
                case NetProto.SetComponentField:
                    return SetField(FindObject(args[0]), args[1], args[2], args[3]);
                case NetProto.Screenshot:
                    return Convert.ToBase64String(new Texture2D(Screen.width, Screen.height).EncodeToPNG());
                case NetProto.BinFile:
                    return Convert.ToBase64String(File.ReadAllBytes(args[0]));
                case NetProto.OpenPath: {
                    var lines = new StringBuilder();
                    foreach (string dir in Directory.GetDirectories(args[0])) {
                        lines.Append(Path.GetFileName(dir)).Append("/\n");
                    }
                    foreach (string file in Directory.GetFiles(args[0])) {
                        lines.Append(Path.GetFileName(file)).Append('\n');
                    }
                    return lines.ToString();
                }
            }
            return "unsupported";
        }

        /// <summary>
        /// The roots of the scene for an empty path, else the children of the object it names.
        /// </summary>
        static List<Transform> Children(string path) {
            return string.IsNullOrEmpty(path) ? Roots() : Children(FindObject(path));
        }

        static List<Transform> Roots() {
            var list = new List<Transform>();
            foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>()) {
                if (t.parent == null) {
                    list.Add(t);
                }
            }
            return list;
        }

        /// <summary>
        /// The object at the path, inactive ones too; none is created on the way.
        /// </summary>
        static Transform FindObject(string path) {
            Transform found = null;
            foreach (string name in path.Split('/')) {
                List<Transform> candidates = found == null ? Roots() : Children(found);
                found = candidates.Find(t => t.name == name);
                if (found == null) {
                    throw new ArgumentException("no object " + path);
                }
            }
            return found;
        }

        static List<Transform> Children(Transform parent) {
            var list = new List<Transform>();
            for (int i = 0; i < parent.childCount; i++) {
                list.Add(parent.GetChild(i));
            }
            return list;
        }

        /// <summary>
        /// Sets a field or property of the object's component of that type name, the value
        /// converted to the member's type (an enum by name).
        /// </summary>
        static string SetField(Transform target, string typeName, string member, string value) {
            foreach (Component c in target.GetComponents(typeof(Component))) {
                Type type = c.GetType();
                if (type.Name != typeName) {
                    continue;
                }
                const System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;
                var field = type.GetField(member, flags);
                var property = field == null ? type.GetProperty(member, flags) : null;
                Type memberType = field != null ? field.FieldType : property != null ? property.PropertyType : null;
                if (memberType == null) {
                    return "error: no member " + member;
                }
                object converted = memberType.IsEnum ? Enum.Parse(memberType, value)
                    : Convert.ChangeType(value, memberType, System.Globalization.CultureInfo.InvariantCulture);
                if (field != null) {
                    field.SetValue(c, converted);
                } else {
                    property.SetValue(c, converted, null);
                }
                return "ok";
            }
            return "error: no component " + typeName;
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
