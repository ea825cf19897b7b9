
/// <summary>
/// Decodes the game_result fight message, the largest record here, in one forward pass over the
/// stream. It reads a first-blood id, a list of per-player results with a nested item list inside
/// each player, a block of match-wide scalars and strings, a list of per-camp results, more strings
/// and the round number, a list of title entries, and finally the trailing sid. Every list is
/// prefixed by an unsigned 16-bit count and every string goes through toc_base.LoadString, so the
/// field order here must match the sender's byte for byte.
/// </summary>
internal class toc_fight_game_result : toc_base {
    public int first_blood;
    public p_result_player[] players;
    public bool abnormal_finish;
    public int silver_ace;
    public int gold_ace;
    public float game_time;
    public int last_blood;
    public int win_camp;
    public int mvp;
    public string scene_subtype;
    public string game_type;
    public p_camp_result[] camp_info;
    public string scene_type;
    public string win_type;
    public int game_round;
    [DefaultValueAttribute("{}", true)]
    public p_title_result[] titles;
    public override string Typ {
        get {
            return "fight";
        }
    }
    public override string Key {
        get {
            return "game_result";
        }
    }
    public override string Name {
        get {
            return "toc_fight_game_result";
        }
    }
    public override int Id {
        get {
            return 262207;
        }
    }
    public override void Load(System.IO.BinaryReader br) {
        first_blood = br.ReadInt32();
        // Player records vary in size because each carries a name string, an area string and its
        // own item list, so the next player can only be reached by reading the current one
        // completely.
        int playerCount = br.ReadUInt16();
        p_result_player[] playerArray = new p_result_player[playerCount];
        for (int i = 0; i < playerCount; i++) {
            p_result_player player = new p_result_player();
            player.death = br.ReadInt32();
            player.name = toc_base.LoadString(br);
            player.mvp = br.ReadInt32();
            player.score = br.ReadInt32();
            player.player_id = br.ReadInt64();
            player.praised_cnt = br.ReadInt32();
            player.game_time = br.ReadSingle();
            player.actor_id = br.ReadInt32();
            player.level = br.ReadInt32();
            player.camp = br.ReadInt32();
            player.silver_ace = br.ReadInt32();
            player.honor = br.ReadInt32();
            player.icon = br.ReadInt32();
            player.gold_ace = br.ReadInt32();
            player.kill = br.ReadInt32();
            player.vip_level = br.ReadInt32();
            player.rescue_times = br.ReadInt32();
            player.revive_times = br.ReadInt32();
            player.honor2add = br.ReadInt32();
            // The item count sits in the middle of the player record, after honor2add and before
            // hero_type; each item is 12 bytes, so 3 items consume 2 + 36 bytes.
            int itemCount = br.ReadUInt16();
            ItemInfo[] items = new ItemInfo[itemCount];
            for (int j = 0; j < itemCount; j++) {
                ItemInfo item = new ItemInfo();
                item.ID = br.ReadInt32();
                item.cnt = br.ReadInt32();
                item.day = br.ReadSingle();
                items[j] = item;
            }
            player.item_list = items;
            player.hero_type = br.ReadInt32();
            player.chenghao = br.ReadInt32();
            player.area = toc_base.LoadString(br);
            player.spy_cnt = br.ReadInt32();
            player.spy_win = br.ReadInt32();
            playerArray[i] = player;
        }
        players = playerArray;
        // Match-wide fields begin only after the final player record has been consumed.
        abnormal_finish = br.ReadBoolean();
        silver_ace = br.ReadInt32();
        gold_ace = br.ReadInt32();
        game_time = br.ReadSingle();
        last_blood = br.ReadInt32();
        win_camp = br.ReadInt32();
        mvp = br.ReadInt32();
        scene_subtype = toc_base.LoadString(br);
        game_type = toc_base.LoadString(br);
        int campCount = br.ReadUInt16();
        p_camp_result[] campArray = new p_camp_result[campCount];
        for (int i = 0; i < campCount; i++) {
            p_camp_result campResult = new p_camp_result();
            campResult.death = br.ReadInt32();
            campResult.camp = br.ReadInt32();
            campResult.kill = br.ReadInt32();
            campResult.win = br.ReadInt32();
            campArray[i] = campResult;
        }
        camp_info = campArray;
        scene_type = toc_base.LoadString(br);
        win_type = toc_base.LoadString(br);
        game_round = br.ReadInt32();
        // Titles are the last list; with none, titles becomes an empty array and only the 2-byte
        // count is consumed before sid.
        int titleCount = br.ReadUInt16();
        p_title_result[] titleArray = new p_title_result[titleCount];
        for (int i = 0; i < titleCount; i++) {
            p_title_result titleResult = new p_title_result();
            titleResult.title = toc_base.LoadString(br);
            titleResult.player_id = br.ReadInt32();
            titleArray[i] = titleResult;
        }
        titles = titleArray;
        sid = br.ReadUInt32();
    }
    public toc_fight_game_result() {
    }
}
