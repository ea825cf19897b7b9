using System.Collections.Generic;

/// <summary>
/// The gifts (welfare) a master has earned from his apprentices, as the master messages send them.
/// </summary>
public class MasterGiftDataManager
{
    public static MasterGiftDataManager singleton;

    /// <summary>Apprentice id to the welfare he has earned for his master.</summary>
    public Dictionary<long, p_master_welfare_toc> welfares = new Dictionary<long, p_master_welfare_toc>();

    public MasterGiftDataManager()
    {
        singleton = this;
        NetLayer.AddHandler(this);
    }

    void Toc_master_master_welfare(toc_master_master_welfare proto)
    {
        welfares.Clear();
        if (proto.welfares == null)
        {
            return;
        }
        for (int i = 0; i < proto.welfares.Length; i++)
        {
            welfares[proto.welfares[i].player_id] = proto.welfares[i];
        }
    }
}
