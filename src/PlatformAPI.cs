using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using PlatformSDK;
using UnityEngine;

/// <summary>
/// The bridge to the device's native platform SDK (stubs/PlatformSDK here): calls go out by name, and
/// the native answers come back the next frame as a method call, with the message text, on the named
/// object, as Unity's UnitySendMessage delivers them.
/// </summary>
public static class PlatformAPI
{
    private static readonly Queue<string[]> s_answers = new Queue<string[]>();
    private static bool s_delivering;

    static PlatformAPI()
    {
        NativePlatform.MessageToUnity += OnNativeMessage;
    }

    /// <summary>Calls the native method; returns its immediate answer ("" when it has none).</summary>
    public static string Call(string method, params object[] args)
    {
        if (method == "login" || method == "switchUser")
        {
            NativePlatform.Account = PlayerPrefs.GetString(PanelLogin.AccountKey);
        }
        return NativePlatform.Call(method, args ?? new object[0]);
    }

    /// <summary>
    /// PC: the launcher's parameters (uid, name, serverid, ext, fnpid, fngid) become the signed-in account.
    /// </summary>
    public static void ParseParams()
    {
        Dictionary<string, string> param = NativePlatform.GetLaunchParams();
        SdkManager.m_uid = ExtendFuncHelper.GetValue(param, "uid", "");
        SdkManager.m_userName = ExtendFuncHelper.GetValue(param, "name", SdkManager.m_uid);
        SdkManager.m_platform_server_id = ExtendFuncHelper.GetValue(param, "serverid", "");
        SdkManager.m_ext = ExtendFuncHelper.GetValue(param, "ext", "");
        SdkManager.m_fngid = ExtendFuncHelper.GetValue(param, "fngid", SdkManager.m_fngid);
        int.TryParse(ExtendFuncHelper.GetValue(param, "fnpid", "0"), out SdkManager.m_fnpidraw);
    }

    /// <summary>Asks the launcher to reload its recharge page, which may hold a stale order.</summary>
    public static void FixRechargeBug()
    {
        Call("fixRechargeBug");
    }

    public static string[] GetAllProcessName()
    {
        return NativePlatform.GetAllProcessName();
    }

    /// <summary>MB.</summary>
    public static int GetFreeMemory()
    {
        return NativePlatform.GetFreeMemory();
    }

    /// <summary>MB.</summary>
    public static int GetUsedMemory()
    {
        return NativePlatform.GetUsedMemory();
    }

    public static bool IsLowMemory()
    {
        return NativePlatform.IsLowMemory();
    }

    private static void OnNativeMessage(string receiver, string method, string message)
    {
        s_answers.Enqueue(new string[] { receiver, method, message });
        if (Driver.singleton == null)
        {
            DeliverAll();
        }
        else if (!s_delivering)
        {
            s_delivering = true;
            Driver.singleton.StartCoroutine(DeliverNextFrame());
        }
    }

    private static IEnumerator DeliverNextFrame()
    {
        yield return null;
        s_delivering = false;
        DeliverAll();
    }

    private static void DeliverAll()
    {
        while (s_answers.Count > 0)
        {
            string[] answer = s_answers.Dequeue();
            Deliver(answer[0], answer[1], answer[2]);
        }
    }

    private static void Deliver(string receiver, string method, string message)
    {
        GameObject go = GameObject.Find(receiver);
        if (go == null)
        {
            Logger.Warning("PlatformAPI: no object " + receiver + " for " + method);
            return;
        }
        bool handled = false;
        foreach (MonoBehaviour behaviour in go.GetComponents<MonoBehaviour>())
        {
            MethodInfo m = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new System.Type[] { typeof(string) }, null);
            if (m != null)
            {
                m.Invoke(behaviour, new object[] { message });
                handled = true;
            }
        }
        if (!handled)
        {
            Logger.Warning("PlatformAPI: " + receiver + " has no " + method + "(" + message + ")");
        }
    }
}
