/// <summary>
/// A float kept in VertificateUtil under this object's id as an EptFloat.
/// </summary>
public class VtfFloatCls : VtfObject
{
    public float val
    {
        get
        {
            return VertificateUtil.GetValue<EptFloat>(id);
        }
        set
        {
            VertificateUtil.SetValue<EptFloat>(id, value);
        }
    }
}
