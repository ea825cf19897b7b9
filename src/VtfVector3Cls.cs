/*
 * A Vector3 kept in VertificateUtil as an EptVector3; SetPos stores it without updating the
 * registry's running code.
 */
using UnityEngine;

public class VtfVector3Cls : VtfObject
{
    public Vector3 val
    {
        get
        {
            return VertificateUtil.GetValue<EptVector3>(id);
        }
        set
        {
            VertificateUtil.SetValue<EptVector3>(id, value);
        }

    }

    public void SetPos(Vector3 data)
    {
        VertificateUtil.SetValue<EptVector3>(id, data, true);
    }
}
