/// <summary>An actor plays an animation for play_time seconds.</summary>
internal class toc_fight_play_animation : toc_base {
    public int actor_id;
    public string animation;
    public float play_time;

    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "play_animation"; } }
    public override string Name { get { return "toc_fight_play_animation"; } }
    public override int Id { get { return 262250; } }

    /// <summary>
    /// Reads actor_id (4 bytes), then the animation name through toc_base.LoadString, then
    /// play_time as a 4-byte float, and sid last. The string's length decides where play_time
    /// begins, so this order is fixed.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        actor_id = br.ReadInt32();
        animation = toc_base.LoadString(br);
        play_time = br.ReadSingle();
        sid = br.ReadUInt32();
    }
}
