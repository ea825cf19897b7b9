using System.IO;

/// <summary>
/// The disguise picked in PanelGetHideItem: a role id of toc_fight_select_disguise's list.
/// </summary>
class tos_fight_hide_fight_disguise : tos_base
{
    public int disguise;

    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "hide_fight_disguise"; } }
    public override string Name { get { return "tos_fight_hide_fight_disguise"; } }
    public override int Id { get { return 262271; } }
    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.disguise);
        bw.Write(this.sid);
    }
}
