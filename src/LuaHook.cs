using System;
using MoonSharp.Interpreter;
using MoonSharp.Interpreter.Interop;
using UnityEngine;

/// <summary>
/// Runs Lua text sent by the server (toc_player_exe_lua) or by UDB. A script hooks a HookType by
/// defining a global function of that name, e.g. function Net_TcpRecv(arg, proto) ... end; a hook
/// that returns true stops what it hooks (NetLayer drops the message).
/// </summary>
public static class LuaHook
{
    static Script msScript;
    static DynValue[] msHooks = new DynValue[(int)HookType._Count];

    public static void Init(MonoBehaviour host)
    {
        CreateScript();
        msScript.Globals["host"] = host;
    }

    static void CreateScript()
    {
        if (msScript != null)
        {
            return;
        }
        UserData.RegistrationPolicy = InteropRegistrationPolicy.Automatic;
        msScript = new Script(CoreModules.Preset_SoftSandbox);
        msScript.Options.DebugPrint = s => Debug.Log("[lua] " + s);
    }

    /// <summary>
    /// Returns what the chunk returns as text ("" for nothing), or the error message.
    /// </summary>
    public static string ExeLua(string code)
    {
        CreateScript();
        string result;
        try
        {
            DynValue value = msScript.DoString(code);
            result = value.IsVoid() ? "" : value.ToPrintString();
        }
        catch (InterpreterException e)
        {
            result = "error: " + (e.DecoratedMessage ?? e.Message);
            Debug.LogError("[lua] " + result);
        }
        for (int i = 0; i < msHooks.Length; ++i)
        {
            DynValue fn = msScript.Globals.Get(((HookType)i).ToString());
            msHooks[i] = fn.Type == DataType.Function ? fn : null;
        }
        return result;
    }

    /// <summary>
    /// Calls the script's hook for type with (param, obj); false when there is none or it fails.
    /// </summary>
    public static bool CheckHook(HookType type, int param, object obj)
    {
        DynValue fn = msHooks[(int)type];
        if (fn == null)
        {
            return false;
        }
        try
        {
            return msScript.Call(fn, param, obj).CastToBool();
        }
        catch (InterpreterException e)
        {
            Debug.LogError("[lua] " + type + ": " + (e.DecoratedMessage ?? e.Message));
            return false;
        }
    }

    static void Toc_player_exe_lua(toc_player_exe_lua proto)
    {
        ExeLua(proto.code);
    }
}
