// Stand-in for the Unity engine: members that ResourceManager, AudioManager and SortingOrderRenderer need
// (Application.LoadLevel with the level's ground, Resources.UnloadUnusedAssets, AudioListener, AudioSource.spatialBlend/maxDistance,
// Renderer.sortingOrder).
using System;

namespace UnityEngine
{
    public partial class Application
    {
        static GameObject s_levelGround;

        /// <summary>
        /// Switches the loaded level's name and sends OnLevelWasLoaded(index) to the active
        /// MonoBehaviours; objects are kept (there is no scene content to unload here). The level is a
        /// blank placeholder whose only content is a flat ground at y 0 on the "Building" layer, the
        /// layer that the game's player probes for the floor, so that a player stands and walks on it.
        /// </summary>
        public static void LoadLevel(string name)
        {
            s_loadedLevelName = name ?? "";
            if (s_levelGround) Object.DestroyImmediate(s_levelGround);
            s_levelGround = new GameObject(s_loadedLevelName + "_ground");
            s_levelGround.layer = LayerMask.NameToLayer("Building");
            var ground = s_levelGround.AddComponent<BoxCollider>();
            ground.size = new Vector3(10000f, 1f, 10000f);
            ground.center = new Vector3(0f, -0.5f, 0f);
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
