/*
 * Holds an int XORed with a random mask picked on the first set; for example, 5 with mask 3 is
 * stored as 6 and read back as 5.
 */
using System;
using UnityEngine;

public struct EptInt : IEpt
{
    private int m_value;
    private int m_mask;
    private bool m_init;

    public static implicit operator int(EptInt s)
    {
        return s.val;
    }

    public static implicit operator EptInt(int v)
    {
        return new EptInt() { val = v };
    }

    internal int val
    {
        get
        {
            // On first read an unset struct is set to 0, which also picks its mask.
            if (!m_init) val = 0;
            return CodeUtil.DecodeValue(m_value,m_mask);
        }
        set
        {
            m_init = true;
            m_value = value;
            if (m_mask == 0) m_mask = UnityEngine.Random.Range(1, CodeUtil.CODE_MASK_RANGE);
            CodeUtil.CodeValue(ref m_value, m_mask);
        }
    }

    public override string ToString()
    {
        return val.ToString();
    }

    public Int64 GetLong()
    {
        return val;
    }
}
