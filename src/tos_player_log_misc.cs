/*
 * Encodes a player log message: three int32 values, then two strings through SaveString, then sid,
 * in that order.
 */
using System.IO;

internal class tos_player_log_misc : tos_base {
    public int log_typ;
    public int log_n1;
    public int log_n2;
    public string log_s1;
    public string log_s2;
    public override string Typ {
        get { return "player"; }
    }
    public override string Key {
        get { return "log_misc"; }
    }
    public override string Name {
        get { return "tos_player_log_misc"; }
    }
    public override int Id {
        get { return 131205; }
    }
    public override void Save(BinaryWriter bw) {
        // BinaryWriter writes each int as four little-endian bytes.
        bw.Write(log_typ);
        bw.Write(log_n1);
        bw.Write(log_n2);
        SaveString(bw, log_s1);
        SaveString(bw, log_s2);
        bw.Write(sid);
    }
}
