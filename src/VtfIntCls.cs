/*
 * An int kept in VertificateUtil under this object's id as an EptInt.
 */
using UnityEngine;

public class VtfIntCls : VtfObject
{
    public int val
    {
        get
        {
            return VertificateUtil.GetValue<EptInt>(id);
        }
        set
        {
            VertificateUtil.SetValue<EptInt>(id, value);
        }
    }
}
