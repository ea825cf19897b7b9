/*
 * Keeps host requests as id and data pairs in a queue and sends them from Update. Nothing goes out
 * until Initialize has run and the host has answered ready; after that one request leaves per
 * Update, oldest first. The log and share helpers only build query-style strings and enqueue them,
 * so they may be called while the host is not yet ready.
 */
using System.Collections.Generic;

namespace DockingModule
{
    /// <summary>
    /// PC and web: the link to the launcher or web page that hosts the game. Requests wait in a queue
    /// until the host says it is ready, then go out through PlatformAPI one per Update.
    /// </summary>
    public static class DockingService
    {
        /// <summary>
        /// Pending requests in the order they were made; only Update removes them.
        /// </summary>
        private static readonly Queue<KeyValuePair<enumRequestID, string>> s_requests = new Queue<KeyValuePair<enumRequestID, string>>();
        private static bool s_inited;
        private static bool s_ready;

        public static void Initialize()
        {
            // Anything queued before Initialize is dropped here, so the GetData request is always
            // first in line after it.
            s_requests.Clear();
            s_inited = true;
            s_ready = false;
            Request(enumRequestID.RequestID_GetData, "");
        }

        public static void Update()
        {
            if (!s_inited)
            {
                return;
            }
            if (!s_ready)
            {
                // Readiness is polled on every Update until the host answers "1"; once true it
                // stays true until Destroy.
                s_ready = PlatformAPI.Call("dockingReady") == "1";
                if (!s_ready)
                {
                    return;
                }
            }
            // At most one request per Update: three queued requests need three calls after the
            // host is ready.
            if (s_requests.Count > 0)
            {
                KeyValuePair<enumRequestID, string> request = s_requests.Dequeue();
                // The request id goes to the host as its int value, followed by the data string.
                PlatformAPI.Call("dockingRequest", (int)request.Key, request.Value);
            }
        }

        /// <summary>
        /// Empties the queue; Update then does nothing until Initialize is called again.
        /// </summary>
        public static void Destroy()
        {
            s_requests.Clear();
            s_inited = false;
            s_ready = false;
        }

        public static void SendSelectServerLog()
        {
            // Example: server id 5 named S gives the data server_id=5&server_name=S before SendLog
            // adds its own prefix.
            SendLog("select_server", "server_id=" + SdkManager.m_serverId + "&server_name=" + SdkManager.m_serverName);
        }

        /// <summary>Every five minutes online; fullScreen is "1" or "0".</summary>
        public static void SendOnlineLog(string fullScreen)
        {
            SendLog("online", "server_id=" + SdkManager.m_serverId + "&full_screen=" + fullScreen);
        }

        public static void SendRoleLevelChangeLog(string level)
        {
            // The level arrives already as a string and is appended unchanged.
            SendLog("role_level", "server_id=" + SdkManager.m_serverId + "&role_id=" + PlayerSystem.roleId + "&level=" + level);
        }

        public static void GetShareData()
        {
            // Sent under the share id, not the log id, so it carries no type or uid prefix.
            Request(enumRequestID.RequestID_Share, "server_id=" + SdkManager.m_serverId + "&role_id=" + PlayerSystem.roleId);
        }

        private static void SendLog(string type, string data)
        {
            // Example: SendLog("online", "server_id=3&full_screen=1") queues
            // "type=online&uid=<uid>&server_id=3&full_screen=1" under the log id.
            Request(enumRequestID.RequestID_Log, "type=" + type + "&uid=" + SdkManager.m_uid + "&" + data);
        }

        private static void Request(enumRequestID id, string data)
        {
            // Only queues; sending always waits for Update.
            s_requests.Enqueue(new KeyValuePair<enumRequestID, string>(id, data));
        }
    }
}
