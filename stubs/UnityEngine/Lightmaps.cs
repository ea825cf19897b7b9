// Stand-in for the Unity engine: LightmapSettings, LightmapData and LightProbes (kept, never applied).
namespace UnityEngine
{
    public sealed partial class LightProbes : Object
    {
        public LightProbes() { }
    }

    public sealed partial class LightmapData
    {
        public Texture2D lightmapFar { get; set; }
        public Texture2D lightmapNear { get; set; }
    }

    public sealed partial class LightmapSettings : Object
    {
        public static LightmapData[] lightmaps { get; set; } = new LightmapData[0];
        public static LightProbes lightProbes { get; set; }
    }
}
