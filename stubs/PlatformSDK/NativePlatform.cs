// Stand-in for the phone's native platform SDK: sign-in answers with the account saved by the last login,
// else (and on a switch of user) with the account typed in its sign-in window, the root object "PlatformSDK"; payment always answers unpaid (only a test's own
// call may set it paid); share and voice answer "not available". It plays the generic Android SDK: its answers are the
// messages that SDK sends to the game's receiver object (AndroidLoginComplete, AndroidSdkInitSupprotFunction, ...); the Russian
// SDK's payment (ssjjPayment) answers RusPaySuccess / RusPayFailure.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using UnityEngine.UI;

namespace PlatformSDK
{
    public static class NativePlatform
    {
        public const string NotAvailable = "not available";

        /// <summary>An answer to the game: receiver object name, method, message text.</summary>
        public static event Action<string, string, string> MessageToUnity;

        /// <summary>The account that sign-in answers with (the game's bridge sets it); asked in the sign-in window when empty.</summary>
        public static string Account = "";

        static string s_receiver = "SdkManager";
        static bool s_paid;

        /// <summary>Only for a test: makes payment answer paid.</summary>
        public static void SetPaidForTest(bool paid)
        {
            s_paid = paid;
        }

        public static string Call(string method, object[] args)
        {
            args = args ?? new object[0];
            Console.WriteLine("[PlatformSDK] " + method + "(" + string.Join(", ", args.Select(a => a == null ? "null" : a.ToString())) + ")");
            switch (method)
            {
                case "setAndroidCallbackUnityObjectName":
                    if (args.Length > 0 && args[0] != null) s_receiver = args[0].ToString();
                    return "";
                case "initSupportFuncCallBackUnity":
                    Send("AndroidSdkInitSupprotFunction", SupportList());
                    return "";
                case "login":
                    if (Account == "") AskAccount("AndroidLoginComplete");
                    else Send("AndroidLoginComplete", SignIn());
                    return "";
                case "switchUser":
                    AskAccount("AndroidSwitchUserSuccess");
                    return "";
                case "logout":
                    Send("AndroidLoginOutSuccess", "");
                    return "";
                case "ssjjPayment":
                    // The Russian SDK's payment answers under its own names.
                    if (s_paid) Send("RusPaySuccess", args.Length > 0 && args[args.Length - 1] != null ? args[args.Length - 1].ToString() : "");
                    else Send("RusPayFailure", "not paid");
                    return "";
                case "pay":
                case "Pay":
                    if (s_paid) Send("AndroidSdkPaySuccess", args.Length > 0 && args[args.Length - 1] != null ? args[args.Length - 1].ToString() : "");
                    else Send("AndroidSdkPayFail", "not paid");
                    return "";
                case "GetShareData":
                    Send("AndroidSdkGetShareDataResult", "0|" + NotAvailable);
                    return "";
                case "showSpeaker":
                    Send("AndroidSdkOnSpeechError", NotAvailable);
                    return "";
                case "ShareCapture":
                case "shareToVk":
                case "ShareToFaceBook":
                case "FbShare":
                case "playSpeech":
                    Console.WriteLine("[PlatformSDK] " + method + ": " + NotAvailable);
                    return NotAvailable;
                case "checkUpdate":
                    Send("AndroidCheckUpdate", "onNotNewVersion");
                    return "";
                case "isSupportChuShouTV":
                    Send("AndroidSdkIsSupportChuShouTV", "false");
                    return "";
                case "dockingReady":
                    return "1";
                default:
                    return "";
            }
        }

        /// <summary>The launcher's key=value arguments (uid, name, serverid, ext...), from this process's command line.</summary>
        public static Dictionary<string, string> GetLaunchParams()
        {
            var result = new Dictionary<string, string>();
            foreach (string arg in Environment.GetCommandLineArgs().Skip(1))
            {
                int eq = arg.IndexOf('=');
                if (eq > 0) result[arg.Substring(0, eq)] = arg.Substring(eq + 1);
            }
            return result;
        }

        public static int GetFreeMemory()
        {
            long free = GC.GetGCMemoryInfo().TotalAvailableMemoryBytes - Environment.WorkingSet;
            return (int)(Math.Max(0, free) / (1024 * 1024));
        }

        public static int GetUsedMemory()
        {
            return (int)(Environment.WorkingSet / (1024 * 1024));
        }

        public static bool IsLowMemory()
        {
            return GetFreeMemory() < 100;
        }

        public static string[] GetAllProcessName()
        {
            return new[] { Process.GetCurrentProcess().ProcessName };
        }

        /// <summary>The native sign-in screen: the field "account" and the button "signin", which answers with the typed account.</summary>
        static void AskAccount(string answer)
        {
            if (GameObject.Find("PlatformSDK") != null) return;
            var window = new GameObject("PlatformSDK");
            UnityEngine.Object.DontDestroyOnLoad(window);
            var account = new GameObject("account").AddComponent<InputField>();
            account.transform.SetParent(window.transform, false);
            var signIn = new GameObject("signin").AddComponent<Button>();
            signIn.transform.SetParent(window.transform, false);
            signIn.onClick.AddListener(() =>
            {
                if (account.text == "") return;
                Account = account.text;
                UnityEngine.Object.Destroy(window);
                Send(answer, SignIn());
            });
        }

        static string SignIn()
        {
            string account = Account;
            string ext = JsonSerializer.Serialize(new Dictionary<string, object> { { "fnpid", 0 }, { "fnpidraw", 0 }, { "fngid", "" } });
            return JsonSerializer.Serialize(new Dictionary<string, object> { { "name", account }, { "uid", account }, { "ext", ext } });
        }

        /// <summary>name, value, name, value... split by the character 1; share and voice are not supported.</summary>
        static string SupportList()
        {
            string[] pairs =
            {
                "login", "true", "logout", "true", "pay", "true", "switchUser", "true",
                "GetShare", "false", "showSpeaker", "false", "GetLocalPush", "false", "GetChuShouTV", "false",
                "GetAllProcessName", "true", "GetFreeMemory", "true", "GetUsedMemory", "true", "IsLowMemory", "true",
            };
            return string.Join(((char)1).ToString(), pairs);
        }

        static void Send(string method, string message)
        {
            Console.WriteLine("[PlatformSDK] -> " + s_receiver + "." + method + "(" + message + ")");
            var handler = MessageToUnity;
            if (handler != null) handler(s_receiver, method, message);
        }
    }
}
