// Stand-in for the Unity engine: members that ResourceManager, AudioManager and SortingOrderRenderer need
// (Application.LoadLevel, Resources.UnloadUnusedAssets, AudioListener, AudioSource.spatialBlend/maxDistance,
// Renderer.sortingOrder).
using System;

namespace UnityEngine
{
    public partial class Application
    {
        /// <summary>
        /// Switches the loaded level's name and sends OnLevelWasLoaded(index) to the active
        /// MonoBehaviours; objects are kept (there is no scene content to unload here).
        /// </summary>
        public static void LoadLevel(string name)
        {
            s_loadedLevelName = name ?? "";
            object[] args = { 0 };
            foreach (Object o in Engine.LiveObjects(typeof(MonoBehaviour)))
            {
                var m = Engine.FindMethod(o.GetType(), "OnLevelWasLoaded", 1);
                if (m != null) Engine.Call(o, m, args);
            }
        }
    }

    public partial class Resources
    {
        public static AsyncOperation UnloadUnusedAssets()
        {
            GC.Collect();
            return new AsyncOperation();
        }
    }

    public partial class AudioListener : Behaviour
    {
    }

    public partial class AudioSource
    {
        public float spatialBlend { get; set; }
        public float maxDistance { get; set; } = 500f;
    }

    public partial class Renderer
    {
        public int sortingOrder { get; set; }
    }
}
