/*
 * Decides ghost status from a static table keyed by player ID, which the random-equipment message
 * fills in. Each list entry's index selects a ConfigRandEquip line, and that line's IsGhost is
 * stored under the entry's actor. IsGhost reads the table and returns false for null or unknown
 * players. Start keeps a single static instance and calls OnDestroy on the previous one.
 */
using System.Collections.Generic;

public class UtilmateLuanBehavior: GhostModeBehavior
{
    static Dictionary<int, bool> ms_allPlayerIsGhostDict = new Dictionary<int, bool>();

    public static UtilmateLuanBehavior singleton;

    int m_countN = 0;

    protected override void Start()
    {
        if (singleton != null)
            singleton.OnDestroy();

        singleton = this;
        base.Start();
    }

    public override bool IsGhost(BasePlayer player)
    {
        if (player == null)
            return false;

        bool isGhost = false;
        ms_allPlayerIsGhostDict.TryGetValue(player.PlayerId, out isGhost);

        return isGhost;
    }

    public void OnBattlleUpdate()
    {

    }

    static void Toc_fight_rand_equip_list(toc_fight_rand_equip_list data)
    {
        for (int i = 0; i < data.list.Length; ++i)
        {
            ConfigRandEquipLine cfgLine = ConfigManager.GetConfig<ConfigRandEquip>().GetLine(data.list[i].index);
            // Entries with no config line are skipped, so that player keeps any earlier value.
            if (null == cfgLine)
            {
                continue;
            }
            int playerID = data.list[i].actor;

            // A repeated actor ID overwrites its earlier value; the last entry in the list wins.
            if (ms_allPlayerIsGhostDict.ContainsKey(playerID))
            {
                ms_allPlayerIsGhostDict[playerID] = cfgLine.IsGhost;
            }
            else
            {
                ms_allPlayerIsGhostDict.Add(playerID, cfgLine.IsGhost);
            }
        }
    }
}
