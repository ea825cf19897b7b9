/*
 * Keeps a static registry of masked values by id, plus a running code, so that the sum of their
 * GetLong results can be checked later. SetValue adjusts the code by the difference between the
 * new and old value. GetVtfCode sends that code together with a freshly summed one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class VertificateUtil
{
    static int Mask = UnityEngine.Random.Range(1, CodeUtil.CODE_MASK_RANGE);

    static Dictionary<string, IEpt> m_dic = new Dictionary<string, IEpt>();

    static Int64 m_code = Mask;

    public static void Reset()
    {
        m_dic.Clear();
        // Both are reset together, which leaves the code at Mask, the encoded sum of an empty
        // registry.
        m_code = Mask;
    }

    public static T GetValue<T>(string id) where T : IEpt
    {
        T val = default(T);
        IEpt obj = null;
        if (!m_dic.TryGetValue(id, out obj))
        {
            m_dic.Add(id, val);
        }
        else val = (T)obj;

        return val;
    }

    public static void SetValue<T>(string id, T data, bool debug = false) where T : IEpt
    {
        if (!debug)
        {
            // This must run before the dictionary update, because CaculateCode reads the old value
            // through GetValue.
            m_code = CaculateCode(id, data);
        }

        if (!m_dic.ContainsKey(id))
        {
            m_dic.Add(id, data);
        }
        else m_dic[id] = data;
    }

    static Int64 CaculateCode<T>(string id, T data) where T : IEpt
    {
        Int64 code = m_code;
        code ^= Mask;
        // For example, with Mask 5 the code 5 decodes to 0. Adding an EptInt 3 gives 0 + 3 - 0 =
        // 3, which encodes as 3 ^ 5 = 6, the same value a full recount in CaculateCode() produces.
        code += (data.GetLong() - GetValue<T>(id).GetLong());
        code ^= Mask;

        
        return code;
    }

    static Int64 Decode(Int64 data)
    {
        return data ^ Mask;
    }

    static Int64 CaculateCode()
    {
        Int64 code = 0;
        foreach (var item in m_dic)
        {
            code += item.Value.GetLong();
        }
        code = code ^ Mask;
        return code;
    }

    public static void GetVtfCode()
    {
        Int64 code = CaculateCode();
        List<Int64> data = new List<Int64>() { m_code,code};
        NetLayer.SendMsg("player", "vtfcode", data);
    }

    public static void GMTest()
    {
        Int64 code = CaculateCode();
        string msg = "code = " + m_code + " / " + Decode(m_code) + "    newcode = " + code + " / " + Decode(code);
        // The mismatch panel shows only when the codes differ, but the log line is written either
        // way.
        if (code != m_code)
            UIManager.ShowTipPanel("Ошибка проверки данных Msg = " + msg);
        Logger.Log("VtfCode Error: " + msg);
    }

}
