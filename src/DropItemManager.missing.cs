using UnityEngine;

/// <summary>DropItemManager: puts a server drop into the scene, reusing a cached item of the same drop ID.</summary>
public partial class DropItemManager
{
    /// <summary>
    /// dropTime is the server time stamp of the drop (0 for a drop made just now); a listed drop
    /// whose ValidTime has already run out is not shown. A drop's model is picked from ModePath by
    /// its UID, so every client shows the same one.
    /// </summary>
    public void DropItems(int dropID, int uID, Vector3 pos, double dropTime)
    {
        if (m_configDropItem == null)
            m_configDropItem = ConfigManager.GetConfig<ConfigDropItem>();
        ConfigDropItemLine line = m_configDropItem.GetLine(dropID);
        if (line == null || line.ModePath == null || line.ModePath.Length == 0)
        {
            Logger.Error("DropItems, no config, id: " + dropID);
            return;
        }
        if (dropTime > 0 && TimeUtil.GetNowTimeStamp() - dropTime >= line.ValidTime)
            return;

        DropItem old;
        if (m_dicSceneDropItems.TryGetValue(uID, out old))
        {
            DeactiveItem(old);
            m_dicSceneDropItems.Remove(uID);
        }
        DropItem kDrop = GetDropItem(dropID);
        kDrop.Init(uID, dropID, pos, line.ModePath[Mathf.Abs(uID) % line.ModePath.Length], line);
        m_dicSceneDropItems[uID] = kDrop;
    }
}
