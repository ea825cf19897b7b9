/// <summary>
/// Progress of one ResourceManager.DownloadAsset call: assets done out of the total, 0 to 1.
/// </summary>
public class DownloadAssetsInfo
{
    public int TotalCount;
    public int DoneCount;
    public string Error;

    public float Progress
    {
        get { return TotalCount <= 0 ? 1f : (float)DoneCount / TotalCount; }
    }

    public bool IsDone
    {
        get { return DoneCount >= TotalCount; }
    }
}
