/*
 * Holds a Vector3 as three masked 64-bit bit patterns, one per component, that share one random
 * mask. Each read decodes all three through CodeUtil, and each write encodes all three again.
 */
using System;
using UnityEngine;

public struct EptVector3 : IEpt
{
    private Int64 vx;
    private Int64 vy;
    private Int64 vz;
    private int m_mask;
    private bool m_init;

    public static implicit operator Vector3(EptVector3 ept)
    {
        return ept.val;
    }

    public static implicit operator EptVector3(Vector3 v)
    {
        return new EptVector3() { val = v };
    }

    internal Vector3 val
    {
        get
        {
            if (!m_init) val = Vector3.zero;
            return new Vector3(
                    CodeUtil.DecodeValue(vx, m_mask),
                    CodeUtil.DecodeValue(vy, m_mask),
                    CodeUtil.DecodeValue(vz, m_mask)
                    );
        }
        set
        {
            m_init = true;
            // The mask is chosen once and then reused by later sets, so all three components
            // always share it.
            if (m_mask == 0) m_mask = UnityEngine.Random.Range(1, CodeUtil.CODE_MASK_RANGE);
            vx = CodeUtil.CodeValue(value.x, m_mask);
            vy = CodeUtil.CodeValue(value.y, m_mask);
            vz = CodeUtil.CodeValue(value.z, m_mask);
        }

    }

    public override string ToString()
    {
        return ExtendFuncHelper.ToStrFloat(val);
    }

    /// <summary>
    /// Each component getter decodes the whole vector, so reading x, y and z separately costs three
    /// full decodes.
    /// </summary>
    public float x
    {
        get
        {
            if (!m_init) this.val = Vector3.zero;
            return this.val.x;
        }
    }

    public float y
    {
        get
        {
            if (!m_init) this.val = Vector3.zero;
            return this.val.y;
        }
    }

    public float z
    {
        get
        {
            if (!m_init) this.val = Vector3.zero;
            return this.val.z;
        }
    }

    /// <summary>
    /// Sums the three masked values, not the decoded components.
    /// </summary>
    public Int64 GetLong()
    {
        return vx + vy + vz;
    }
}
