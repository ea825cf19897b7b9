/*
 * Holds a float as the 64-bit bit pattern of its double value XORed with a random mask, and
 * decodes it through CodeUtil on every read.
 */
using System;
using UnityEngine;

public struct EptFloat : IEpt
{
    private Int64 m_value;
    private int m_mask;
    private bool m_init;

    public static implicit operator float(EptFloat s)
    {
        return s.val;
    }

    public static implicit operator EptFloat(float v)
    {
        return new EptFloat() { val = v };
    }

    internal float val
    {
        get
        {
            if (!m_init) val = 0f;
            return CodeUtil.DecodeValue(m_value,m_mask);
        }
        set
        {
            m_init = true;
            // The mask is picked on the first set and kept for later sets; a default struct reads
            // as 0.
            if (m_mask == 0) m_mask = UnityEngine.Random.Range(1, CodeUtil.CODE_MASK_RANGE);
            m_value = CodeUtil.CodeValue(value, m_mask);
        }

    }

    public override string ToString()
    {
        return val.ToString();
    }

    public Int64 GetLong()
    {
        return m_value;
    }

}
