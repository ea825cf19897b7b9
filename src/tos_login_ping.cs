/*
 * Login ping request. Save writes client_time as a four-byte float, then info serialized by
 * CJsonHelper.Save and passed to SaveString, then sid. The float comes first, so the string never
 * starts the body.
 */
using System.IO;

internal class tos_login_ping : tos_base
{
    public float client_time;
    public CDict info;

    public override string Typ { get { return "login"; } }
    public override string Key { get { return "ping"; } }
    public override string Name { get { return "tos_login_ping"; } }
    public override int Id { get { return 65540; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.client_time);
        // The map goes as JSON text, as tos_login_verify sends other_info.
        SaveString(bw, CJsonHelper.Save(this.info));
        bw.Write(this.sid);
    }
}
