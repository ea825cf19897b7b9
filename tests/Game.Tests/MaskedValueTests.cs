/*
 * Checks that the masked number types EptInt, EptFloat and EptVector3 return, by conversion, the
 * values stored in them, including negatives, arithmetic results and the zero of default. It also
 * checks that CodeUtil's code and decode round trip keeps a float to three decimals.
 */
using UnityEngine;
using Xunit;

public class MaskedValueTests
{
    [Fact]
    public void MaskedNumbersKeepAndChangeTheirValues()
    {
        EptInt i = 1234567;
        Assert.Equal(1234567, (int)i);
        i = -5;
        Assert.Equal(-5, (int)i);
        Assert.Equal(0, (int)default(EptInt));

        EptFloat f = 12.375f;
        Assert.Equal(12.375f, (float)f);
        f = f - 0.5f;
        Assert.Equal(11.875f, (float)f);
        Assert.Equal(0f, (float)default(EptFloat));
    }

    [Fact]
    public void MaskedVectorKeepsEachAxis()
    {
        EptVector3 v = new Vector3(1.5f, -2.25f, 300f);
        Vector3 back = v;
        Assert.Equal(new Vector3(1.5f, -2.25f, 300f), back);
        Assert.Equal(Vector3.zero, (Vector3)default(EptVector3));
    }

    [Fact]
    public void InstanceCodeKeepsThreeDecimals()
    {
        var code = new CodeUtil();
        float v = 1.2345f;
        code.CodeValue(ref v);
        // The decoded value is compared at precision 3, so 1.2345 must come back matching 1.235.
        Assert.Equal(1.235f, code.DecodeValue(v), 3);
    }
}
