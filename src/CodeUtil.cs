using System;
using UnityEngine;

public class CodeUtil
{
    public const float CODE_PRECISION   = 1000f;    //浮点编码精度，3位小数
    public const int CODE_MASK_RANGE    = 10000000; //编码掩码范围，7位整数 //编码后(float)int(val)必须小于Int32最大值
    
    private int m_mask;

    public CodeUtil()
    {
        m_mask = UnityEngine.Random.Range(1, CODE_MASK_RANGE);
    }

    #region 静态编解码

    /// <summary>
    /// XORs the mask into the bit pattern of the float widened to double. DecodeValue(Int64, int)
    /// with the same mask reverses it exactly.
    /// </summary>
    public static Int64 CodeValue(float val, int mask)
    {
        return BitConverter.DoubleToInt64Bits(val) ^ mask;
    }

    /// <summary>
    /// Keeps 3 decimals, e.g. 1.2345 becomes 1235 before the XOR. The int's bits are stored as the
    /// float, so no digit is lost. The result only decodes with this instance's mask.
    /// </summary>
    public void CodeValue(ref float val)
    {
        val = BitConverter.ToSingle(BitConverter.GetBytes((int)(val * CODE_PRECISION + 0.5f) ^ m_mask), 0); //四舍五入，保留小数点后3位
    }

    public static float DecodeValue(Int64 val,int mask)
    {
        return (float)BitConverter.Int64BitsToDouble(val ^ mask);
    }

    /// <summary>
    /// Expects a value produced by CodeValue(ref float) on this same instance.
    /// </summary>
    public float DecodeValue(float val)
    {
        val = BitConverter.ToInt32(BitConverter.GetBytes(val), 0) ^ m_mask;
        val = val / CODE_PRECISION;

        return val;
    }

    public static void CodeValue(ref int val, int mask)
    {
        val = val ^ mask;
    }

    public void CodeValue(ref int val)
    {
        val = val ^ m_mask;
    }

    public static int DecodeValue(int val, int mask)
    {
        int rlt = val ^ mask;
        return rlt;
    }

    public int DecodeValue(int val)
    {
        int rlt = val ^ m_mask;
        return rlt;
    }
    #endregion
}
