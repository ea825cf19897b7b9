/// <summary>
/// Stores a bool as EptInt 1 or 0; an unset id reads false.
/// </summary>
public class VtfBoolCls : VtfObject
{
    public bool val
    {
        get
        {
            return VertificateUtil.GetValue<EptInt>(id) == 1;
        }
        set
        {
            VertificateUtil.SetValue<EptInt>(id, value?1:0);
        }
    }
}
