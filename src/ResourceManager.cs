/*
 * Loads game assets synchronously from Resources and caches them by type and path. Every
 * callback-style request is delivered through a pending list that the next Update drains, so
 * callers always see a one-frame delay. Registered items mark paths as persistent and supply
 * shader paths. Batches queue the remaining items and load a few per Update while reporting
 * progress. Web text and asset downloads run as coroutines on the host passed to Init, and
 * downloaded copies live under the persistent data folder. Clear and ClearAll drop cache entries;
 * they can spare persistent ones and can unload unused assets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Loads and caches the game's assets through the engine's Resources (missing art comes back as
/// blank placeholders). Asset callbacks run on the next Update, as they would for bundle loads;
/// batch items marked loadImmediate load at once, the others over the next frames.
/// </summary>
public static class ResourceManager
{
    /// <summary>
    /// One cache entry. Clear matches entries by type, the kind they were loaded as, and persistent
    /// entries survive Clear unless it is asked to include them.
    /// </summary>
    private class CacheItem
    {
        public Object asset;
        public EResType type;
        public bool persistent;
    }

    /// <summary>
    /// Progress of one LoadMulti call: total counts every item, and done counts those loaded so
    /// far, whether at once or from the queue.
    /// </summary>
    private class Batch
    {
        public readonly Queue<ResourceItem> queue = new Queue<ResourceItem>();
        public int total;
        public int done;
        public Action<float> onProgress;
        public Action onComplete;
    }

    /// <summary>
    /// Caps how many queued items each batch loads per Update, so a batch of 10 queued items
    /// finishes on the third Update (4, 4, 2).
    /// </summary>
    private const int BATCH_ITEMS_PER_FRAME = 4;

    public static ELoadMode m_loadMode = ELoadMode.Resources;
    /// <summary>
    /// Keyed by the key passed to DownloadAsset; a new download under the same key replaces the
    /// entry.
    /// </summary>
    public static readonly Dictionary<string, DownloadAssetsInfo> DownloadProgressDic = new Dictionary<string, DownloadAssetsInfo>();

    /// <summary>
    /// Keys are "TypeName:path" from CacheKey, so one path loaded as two types gives two entries.
    /// </summary>
    private static readonly Dictionary<string, CacheItem> s_cache = new Dictionary<string, CacheItem>();
    private static readonly Dictionary<string, ResourceItem> s_registered = new Dictionary<string, ResourceItem>();
    /// <summary>
    /// Paths marked persistent by registered or loaded items; any asset later loaded from such a
    /// path is cached as persistent.
    /// </summary>
    private static readonly HashSet<string> s_persistentPaths = new HashSet<string>();
    private static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();
    private static readonly Dictionary<string, Material> s_alphaMaterials = new Dictionary<string, Material>();
    /// <summary>
    /// Not readonly because Update swaps in a fresh list before running the old one. Actions
    /// deferred from inside a callback land in the new list and run on the following Update.
    /// </summary>
    private static List<Action> s_pending = new List<Action>();
    private static readonly List<Batch> s_batches = new List<Batch>();
    /// <summary>
    /// Null until Init; without a host, web loads are refused and downloads complete at once.
    /// </summary>
    private static MonoBehaviour s_host;
    private static string s_updateUrl;

    #region life cycle

    /// <summary>
    /// host runs the coroutines of web loads and downloads.
    /// </summary>
    public static void Init(MonoBehaviour host, Action onInited)
    {
        s_host = host;
        // Only Resources mode is set here; IsAssetLocal looks in Resources only in this mode.
        m_loadMode = ELoadMode.Resources;
        if (onInited != null)
        {
            onInited();
        }
    }

    public static void Update()
    {
        if (s_pending.Count > 0)
        {
            List<Action> run = s_pending;
            s_pending = new List<Action>();
            for (int i = 0; i < run.Count; i++)
            {
                // Each action is guarded, so a throwing callback is logged and the remaining ones
                // still run.
                try
                {
                    run[i]();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        // Walks backwards because finished batches are removed by index inside the loop.
        for (int i = s_batches.Count - 1; i >= 0; i--)
        {
            Batch b = s_batches[i];
            for (int n = 0; n < BATCH_ITEMS_PER_FRAME && b.queue.Count > 0; n++)
            {
                LoadItem(b.queue.Dequeue());
                b.done++;
            }
            if (b.onProgress != null)
            {
                // Example: 2 items loaded at once and 8 queued report 0.6 after the first Update
                // (6 of 10).
                b.onProgress(b.total > 0 ? (float)b.done / b.total : 1f);
            }
            // A finished batch always sends its last progress report before onComplete runs.
            if (b.queue.Count == 0)
            {
                s_batches.RemoveAt(i);
                if (b.onComplete != null)
                {
                    b.onComplete();
                }
            }
        }
    }

    private static void Defer(Action action)
    {
        if (action != null)
        {
            s_pending.Add(action);
        }
    }

    #endregion

    #region core

    private static string CacheKey(string path, Type type)
    {
        return type.Name + ":" + path;
    }

    private static Object LoadAsset(string path, Type type, EResType resType, bool persistent)
    {
        if (string.IsNullOrEmpty(path))
        {
            return null;
        }
        string key = CacheKey(path, type);
        CacheItem item;
        // An entry whose asset was destroyed compares equal to null and falls through to a fresh
        // load. A cache hit can raise an entry's persistence but never lowers it.
        if (s_cache.TryGetValue(key, out item) && item.asset != null)
        {
            item.persistent |= persistent;
            return item.asset;
        }
        // A failed load is not cached, so each later request for the path tries Resources again
        // and logs again.
        Object asset = Resources.Load(path, type);
        if (asset == null)
        {
            Debug.LogWarning("ResourceManager: cannot load " + path);
            return null;
        }
        // Persistence comes from the caller or from a path marked persistent. Writing the entry
        // also replaces one whose asset was destroyed.
        s_cache[key] = new CacheItem { asset = asset, type = resType, persistent = persistent || s_persistentPaths.Contains(path) };
        return asset;
    }

    /// <summary>
    /// The engine type an item of the kind loads as; null for kinds that are not Resources assets.
    /// </summary>
    private static Type AssetType(EResType type)
    {
        switch (type)
        {
            case EResType.Audio: return typeof(AudioClip);
            case EResType.Texture: return typeof(Texture2D);
            case EResType.RenderTexture: return typeof(RenderTexture);
            case EResType.Font: return typeof(Font);
            case EResType.Material: return typeof(Material);
            case EResType.Shader: return typeof(Shader);
            case EResType.Animation: return typeof(AnimationClip);
            case EResType.AnimatorController: return typeof(RuntimeAnimatorController);
            case EResType.Text:
            case EResType.Config:
            case EResType.Scene:
                return null;
            // Any kind not listed, such as UI or Model, loads as a prefab.
            default: return typeof(GameObject);
        }
    }

    private static void LoadItem(ResourceItem item)
    {
        if (item == null)
        {
            return;
        }
        // The path is recorded before loading, so later plain loads of it are persistent too, even
        // if this load fails.
        if (item.persistence > 0 && item.path != null)
        {
            s_persistentPaths.Add(item.path);
        }
        Type type = AssetType(item.type);
        // Text, config and scene items load nothing here and are marked Completed with no asset.
        if (type == null)
        {
            item.state = EResItemLoadState.Completed;
            return;
        }
        item.state = EResItemLoadState.Loading;
        // A shader takes its persistence from the registered item with the same path; the path
        // added above also makes its cache entry persistent.
        item.asset = type == typeof(Shader) ? GetShaderByPath(item.path) : LoadAsset(item.path, type, item.type, item.persistence > 0);
        item.state = item.asset != null ? EResItemLoadState.Completed : EResItemLoadState.Error;
    }

    private static GameObject LoadPrefab(string path, EResType type, bool persistent)
    {
        return LoadAsset(path, typeof(GameObject), type, persistent) as GameObject;
    }

    private static GameObject InstantiatePrefab(string path, EResType type, bool persistent)
    {
        GameObject prefab = LoadPrefab(path, type, persistent);
        return prefab == null ? null : Object.Instantiate(prefab);
    }

    /// <summary>
    /// An instance of the prefab at path, made at once (used for UI effects).
    /// </summary>
    public static GameObject LoadInstance(string path, EResType type)
    {
        return InstantiatePrefab(path, type, false);
    }

    private static uint PathCrc(string path)
    {
        // A null path hashes as the empty path; the CRC of the path's UTF-8 bytes is what
        // LoadBattlePrefab callbacks receive.
        return Util.CRC32(Encoding.UTF8.GetBytes(path ?? ""));
    }

    #endregion

    #region batches

    /// <summary>
    /// Registers items that later loads look up (shaders by name, persistence); loadImmediate ones
    /// are loaded now.
    /// </summary>
    public static void AddResourceItems(ResourceItem[] items)
    {
        if (items == null)
        {
            return;
        }
        for (int i = 0; i < items.Length; i++)
        {
            ResourceItem item = items[i];
            if (item == null || string.IsNullOrEmpty(item.path))
            {
                continue;
            }
            // A later item with the same path replaces the earlier registration, but once a path
            // is persistent it is never unmarked.
            s_registered[item.path] = item;
            if (item.persistence > 0)
            {
                s_persistentPaths.Add(item.path);
            }
            if (item.loadImmediate)
            {
                LoadItem(item);
            }
        }
    }

    /// <summary>
    /// Loads every item, then calls onComplete: at once when all are loadImmediate, otherwise
    /// after the last one has loaded on a later Update.
    /// </summary>
    public static void LoadMulti(ResourceItem[] items, Action<float> onProgress, Action onComplete)
    {
        Batch b = new Batch { onProgress = onProgress, onComplete = onComplete };
        if (items != null)
        {
            b.total = items.Length;
            for (int i = 0; i < items.Length; i++)
            {
                // Null items count as done without loading anything (LoadItem ignores them), so
                // they still make up part of the total.
                if (items[i] == null || items[i].loadImmediate)
                {
                    LoadItem(items[i]);
                    b.done++;
                }
                else
                {
                    b.queue.Enqueue(items[i]);
                }
            }
        }
        // When nothing is queued the batch never reaches Update: progress 1 and completion are
        // both reported before LoadMulti returns.
        if (b.queue.Count > 0)
        {
            s_batches.Add(b);
            return;
        }
        if (onProgress != null)
        {
            onProgress(1f);
        }
        if (onComplete != null)
        {
            onComplete();
        }
    }

    public static void LoadMulti(string[] paths, Action<float> onProgress, Action onComplete)
    {
        // Each path becomes a ResourceItem built from the path alone; a null array gives an empty
        // batch that completes at once.
        ResourceItem[] items = new ResourceItem[paths == null ? 0 : paths.Length];
        for (int i = 0; i < items.Length; i++)
        {
            items[i] = new ResourceItem(paths[i]);
        }
        LoadMulti(items, onProgress, onComplete);
    }

    #endregion

    #region sprites and icons

    public static Sprite LoadSprite(string atlas, string spriteName)
    {
        if (string.IsNullOrEmpty(atlas) || string.IsNullOrEmpty(spriteName))
        {
            return null;
        }
        string atlasPath = "Atlas/" + atlas;
        // Each sprite is cached under "Atlas/<atlas>/<sprite>" and counts as persistent when the
        // atlas folder path is marked persistent.
        Sprite sprite = LoadAsset(atlasPath + "/" + spriteName, typeof(Sprite), EResType.Atlas, s_persistentPaths.Contains(atlasPath)) as Sprite;
        if (sprite != null && sprite.name != spriteName)
        {
            // The cached sprite itself is renamed, so every holder of that sprite sees the new
            // name.
            sprite.name = spriteName;
        }
        return sprite;
    }

    public static void LoadSprite(string atlas, string spriteName, Action<Sprite> callBack)
    {
        Sprite sprite = LoadSprite(atlas, spriteName);
        if (callBack != null)
        {
            // The sprite is loaded now; only the callback waits for the next Update.
            Defer(() => callBack(sprite));
        }
    }

    public static Sprite LoadIcon(string icon)
    {
        return LoadSprite("Icon", icon);
    }

    public static Sprite LoadIcon(int itemId)
    {
        ConfigItemLine line = ItemDataManager.GetItem(itemId);
        return line == null ? null : LoadIcon(line.Icon);
    }

    private static string RoleIconName(int icon, int camp)
    {
        // Example: icon 12 in camp 2 gives "12_2"; camp 0 or below gives "12".
        return camp > 0 ? icon + "_" + camp : icon.ToString();
    }

    public static Sprite LoadRoleIcon(int icon, int camp = 0)
    {
        return LoadSprite("RoleIcon", RoleIconName(icon, camp));
    }

    public static Sprite LoadRoleIconBig(int icon, int camp = 0)
    {
        return LoadSprite("RoleIcon", "big_" + RoleIconName(icon, camp));
    }

    public static Sprite LoadArmyIcon(int level)
    {
        return LoadSprite("ArmyIcon", level.ToString());
    }

    public static Sprite LoadWeaponIcon(int weaponId)
    {
        ConfigItemLine line = ItemDataManager.GetItem(weaponId);
        // Uses the weapon id as the sprite name when the item has no icon.
        return LoadSprite("Weapon", line != null && !string.IsNullOrEmpty(line.Icon) ? line.Icon : weaponId.ToString());
    }

    public static Sprite LoadMoneyIcon(EnumMoneyType moneyType)
    {
        // The enum member's name in lower case is the sprite name.
        return LoadSprite("Common", moneyType.ToString().ToLower());
    }

    /// <summary>
    /// The picture of what a hide-mode player is disguised as.
    /// </summary>
    public static Sprite LoadHideIcon(string icon)
    {
        return LoadSprite("Role", icon);
    }

    /// <summary>
    /// Drops the cached sprites of one atlas.
    /// </summary>
    public static void ClearAtlas(string atlas)
    {
        string atlasPath = "Atlas/" + atlas;
        List<string> remove = new List<string>();
        foreach (KeyValuePair<string, CacheItem> kv in s_cache)
        {
            // The path is recovered by cutting off the "TypeName:" prefix, so entries of every
            // type under the atlas are dropped, persistent ones included. The trailing '/' stops
            // "Atlas/Icon" from matching "Atlas/IconBig".
            string path = kv.Key.Substring(kv.Key.IndexOf(':') + 1);
            if (path == atlasPath || path.StartsWith(atlasPath + "/"))
            {
                remove.Add(kv.Key);
            }
        }
        for (int i = 0; i < remove.Count; i++)
        {
            s_cache.Remove(remove[i]);
        }
    }

    #endregion

    #region prefabs and assets

    /// <summary>
    /// A new instance of the UI prefab at path.
    /// </summary>
    public static GameObject LoadUI(string path)
    {
        return InstantiatePrefab(path, EResType.UI, false);
    }

    public static void LoadUI(string path, Action<GameObject> callBack, bool persistent = false)
    {
        // Both loading and instancing happen on the next Update, so the prefab is not read before
        // then.
        Defer(() =>
        {
            GameObject go = InstantiatePrefab(path, EResType.UI, persistent);
            if (callBack != null)
            {
                callBack(go);
            }
        });
    }

    /// <summary>
    /// The UI prefab itself (to clone or to use as a template).
    /// </summary>
    public static GameObject LoadUIRef(string path)
    {
        return LoadPrefab(path, EResType.UI, false);
    }

    /// <summary>
    /// Calls back with a new instance and the path's CRC-32.
    /// </summary>
    public static void LoadBattlePrefab(string path, Action<GameObject, uint> callBack, EResType type = EResType.Battle,
        bool persistent = false, bool dontDestroyOnLoad = false)
    {
        Defer(() =>
        {
            GameObject go = InstantiatePrefab(path, type, persistent);
            if (go != null && dontDestroyOnLoad)
            {
                Object.DontDestroyOnLoad(go);
            }
            if (callBack != null)
            {
                // The CRC is of the path, not the asset, so every instance from one path reports
                // the same value. A failed load still calls back, with a null object.
                callBack(go, PathCrc(path));
            }
        });
    }

    public static void LoadModel(string path, Action<GameObject> callBack)
    {
        Defer(() =>
        {
            GameObject go = InstantiatePrefab(path, EResType.Model, false);
            if (callBack != null)
            {
                callBack(go);
            }
        });
    }

    /// <summary>
    /// Calls back with the model prefab itself.
    /// </summary>
    public static void LoadModelRef(string path, Action<GameObject> callBack, bool persistent = false)
    {
        Defer(() =>
        {
            GameObject prefab = LoadPrefab(path, EResType.Model, persistent);
            if (callBack != null)
            {
                callBack(prefab);
            }
        });
    }

    public static void LoadAnimation(string path, Action<AnimationClip> callBack, EResType type = EResType.Animation, bool persistent = false)
    {
        Defer(() =>
        {
            AnimationClip clip = LoadAsset(path, typeof(AnimationClip), type, persistent) as AnimationClip;
            // A clip with no name takes the file name from its path, so "Anim/run" gives "run".
            if (clip != null && string.IsNullOrEmpty(clip.name))
            {
                clip.name = Path.GetFileName(path);
            }
            if (callBack != null)
            {
                callBack(clip);
            }
        });
    }

    public static void LoadTexture(string path, Action<Texture> callBack, EResType type = EResType.Texture)
    {
        Defer(() =>
        {
            // Loaded and cached as Texture2D, so it shares a cache entry with texture batch items
            // that use the same path.
            Texture tex = LoadAsset(path, typeof(Texture2D), type, false) as Texture;
            if (callBack != null)
            {
                callBack(tex);
            }
        });
    }

    public static void LoadAsset(string path, Action<Object> callBack, bool persistent = false)
    {
        Defer(() =>
        {
            // Cached under kind None, so these entries are dropped by kind only by Clear for All
            // or None, or for Persistence when they are persistent.
            Object obj = LoadAsset(path, typeof(Object), EResType.None, persistent);
            if (callBack != null)
            {
                callBack(obj);
            }
        });
    }

    public static Font LoadFont(string name)
    {
        return LoadAsset("Font/" + name, typeof(Font), EResType.Font, false) as Font;
    }

    public static Material LoadMaterial(string name)
    {
        return LoadAsset("Materials/" + name, typeof(Material), EResType.Material, false) as Material;
    }

    /// <summary>
    /// Shader names look like "FPS/Texture_Color" or "UI/SpriteETC"; the asset sits at
    /// "Shader/" + the part after the first '/'. The loaded shader carries the full name.
    /// </summary>
    private static Shader GetShader(string shaderName, bool persistent = false)
    {
        if (string.IsNullOrEmpty(shaderName))
        {
            return null;
        }
        Shader shader;
        // Cached by full name; a destroyed shader falls through to a reload.
        if (s_shaders.TryGetValue(shaderName, out shader) && shader != null)
        {
            return shader;
        }
        int slash = shaderName.IndexOf('/');
        // Example: "FPS/Texture_Color" loads "Shader/Texture_Color"; a name without a slash is
        // used whole.
        string path = "Shader/" + (slash >= 0 ? shaderName.Substring(slash + 1) : shaderName);
        shader = GetShaderByPath(path, persistent);
        if (shader != null)
        {
            shader.name = shaderName;
            s_shaders[shaderName] = shader;
        }
        return shader;
    }

    private static Shader GetShaderByPath(string path, bool keep = false)
    {
        ResourceItem reg;
        // && binds before ||, so keep alone is enough, and the registry is consulted only when
        // keep is false.
        bool persistent = keep || s_registered.TryGetValue(path, out reg) && reg.persistence > 0;
        return LoadAsset(path, typeof(Shader), EResType.Shader, persistent) as Shader;
    }

    public static void LoadShader(string shaderName, Action<Shader> callBack, bool persistent = false)
    {
        Defer(() =>
        {
            Shader shader = GetShader(shaderName, persistent);
            if (callBack != null)
            {
                callBack(shader);
            }
        });
    }

    /// <summary>
    /// For ETC atlases: a material of the given shader that takes the atlas's alpha from the
    /// separate texture "AtlasAlpha/" + atlas + "_a"; one material per atlas and shader.
    /// </summary>
    public static Material LoadAtlasAlphaMaterial(string atlasName, string spriteName, string shaderName)
    {
        string key = atlasName + "|" + shaderName;
        Material mat;
        // A cached material that was destroyed is rebuilt rather than returned.
        if (s_alphaMaterials.TryGetValue(key, out mat) && mat != null)
        {
            return mat;
        }
        Shader shader = GetShader(shaderName);
        if (shader == null)
        {
            return null;
        }
        mat = new Material(shader);
        mat.name = atlasName + "_" + shader.name;
        // A missing alpha texture is logged by LoadAsset, and the material is still built and
        // cached with no _AlphaTex.
        Texture alpha = LoadAsset("AtlasAlpha/" + atlasName + "_a", typeof(Texture2D), EResType.Atlas, false) as Texture;
        mat.SetTexture("_AlphaTex", alpha);
        s_alphaMaterials[key] = mat;
        return mat;
    }

    /// <summary>
    /// Switches to the scene on the next Update; callBack runs once it has loaded.
    /// </summary>
    public static void LoadScene(string scenePath, Action callBack = null)
    {
        // The scene name is taken now, so "Scenes/Battle.unity" loads the scene "Battle".
        string sceneName = Path.GetFileNameWithoutExtension(scenePath ?? "");
        Defer(() =>
        {
            Application.LoadLevel(sceneName);
            if (callBack != null)
            {
                callBack();
            }
        });
    }

    #endregion

    #region text and web data

    /// <summary>
    /// The non-empty lines of the text file data/{path}.txt (none when it is missing).
    /// </summary>
    public static void LoadTextLine(string path, Action<string[]> callBack)
    {
        string file = Path.Combine(Application.dataPath, path + ".txt");
        string[] lines;
        if (File.Exists(file))
        {
            // The file is read synchronously now; only the callback is deferred. Splitting on both
            // '\r' and '\n' and removing empty entries handles either line ending and drops blank
            // lines, but keeps lines made only of spaces.
            lines = File.ReadAllText(file).Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }
        else
        {
            Debug.LogWarning("ResourceManager: no text file " + file);
            // A missing file still calls back, with no lines.
            lines = new string[0];
        }
        if (callBack != null)
        {
            Defer(() => callBack(lines));
        }
    }

    /// <summary>
    /// Fetches url (file:// or the local server) and passes its text on; a failed fetch is logged
    /// and not passed on.
    /// </summary>
    public static void LoadWebData(string url, Action<string> callBack)
    {
        if (s_host == null)
        {
            // Without Init there is no host to run the coroutine, so the request is dropped and
            // callBack never runs.
            Debug.LogWarning("ResourceManager: not initialised, cannot fetch " + url);
            return;
        }
        s_host.StartCoroutine(FetchText(url, callBack));
    }

    private static IEnumerator FetchText(string url, Action<string> callBack)
    {
        WWW www = new WWW(url);
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.LogWarning("ResourceManager: " + url + ": " + www.error);
        }
        else if (callBack != null)
        {
            callBack(www.text);
        }
        // The request is disposed on both paths once its result has been read.
        www.Dispose();
    }

    /// <summary>
    /// The update server, from the UpdateUrl line of data/GameDefine.txt (the local server when
    /// there is none); ends with '/'.
    /// </summary>
    public static string UpdateUrl
    {
        get
        {
            // Read once and kept, so later changes to the setting are not picked up.
            if (s_updateUrl == null)
            {
                s_updateUrl = Global.Dic.GetValue("UpdateUrl", "http://127.0.0.1/").ToString();
                if (!s_updateUrl.EndsWith("/"))
                {
                    // Example: a value ending in "cdn" gets a '/' appended, so Download can append
                    // an asset path directly.
                    s_updateUrl += "/";
                }
            }
            return s_updateUrl;
        }
    }

    /// <summary>
    /// Writable folder for pictures and other files the game makes; ends with '/'.
    /// </summary>
    public static string ExternalCacheDir
    {
        get
        {
            string dir = Path.Combine(Application.persistentDataPath, "ExternalCache");
            // Runs on every read; CreateDirectory does nothing when the folder already exists.
            Directory.CreateDirectory(dir);
            return dir + "/";
        }
    }

    #endregion

    #region outside assets

    /// <summary>
    /// Where a downloaded copy of an asset is kept.
    /// </summary>
    private static string OutsidePath(string path)
    {
        return Path.Combine(Path.Combine(Application.persistentDataPath, "Assets"), path);
    }

    private static bool IsAssetLocal(string path)
    {
        // Empty paths count as present, so they never trigger a download. A downloaded copy is
        // checked before the package.
        if (string.IsNullOrEmpty(path) || File.Exists(OutsidePath(path)))
        {
            return true;
        }
        // A Resources asset of any type at the path counts; outside Resources mode, only
        // downloaded copies count.
        return m_loadMode == ELoadMode.Resources && Resources.Load(path) != null;
    }

    /// <summary>
    /// True when every listed asset is present (in the package or downloaded); empty paths are
    /// skipped.
    /// </summary>
    public static bool CheckOutsideAssetsCrc(string[] paths)
    {
        if (paths == null)
        {
            return true;
        }
        for (int i = 0; i < paths.Length; i++)
        {
            // Only presence is checked, not a checksum, and the loop stops at the first missing
            // asset.
            if (!IsAssetLocal(paths[i]))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Size in KB of the listed assets' downloaded copies.
    /// </summary>
    public static int GetAssetsSize(string[] paths)
    {
        long bytes = 0;
        if (paths != null)
        {
            for (int i = 0; i < paths.Length; i++)
            {
                if (string.IsNullOrEmpty(paths[i]))
                {
                    continue;
                }
                FileInfo info = new FileInfo(OutsidePath(paths[i]));
                if (info.Exists)
                {
                    bytes += info.Length;
                }
            }
        }
        // Integer division rounds down, so 3000 bytes gives 2 KB; assets that exist only in the
        // package count as 0.
        return (int)(bytes / 1024);
    }

    /// <summary>
    /// Fetches the listed assets that are not present from the update server into the download
    /// folder, one a frame, reporting progress under key after each.
    /// </summary>
    public static void DownloadAsset(string[] paths, Action<string, DownloadAssetsInfo> onProgress, string key)
    {
        List<string> list = new List<string>();
        if (paths != null)
        {
            for (int i = 0; i < paths.Length; i++)
            {
                if (!string.IsNullOrEmpty(paths[i]))
                {
                    list.Add(paths[i]);
                }
            }
        }
        DownloadAssetsInfo info = new DownloadAssetsInfo { TotalCount = list.Count };
        // The entry is registered before any download starts, so a reader can watch DoneCount rise
        // to TotalCount.
        DownloadProgressDic[key] = info;
        if (s_host == null || list.Count == 0)
        {
            // With no host or nothing to fetch, everything is reported done in a single
            // synchronous progress call.
            info.DoneCount = info.TotalCount;
            if (onProgress != null)
            {
                onProgress(key, info);
            }
            return;
        }
        s_host.StartCoroutine(Download(list, info, onProgress, key));
    }

    private static IEnumerator Download(List<string> paths, DownloadAssetsInfo info, Action<string, DownloadAssetsInfo> onProgress, string key)
    {
        for (int i = 0; i < paths.Count; i++)
        {
            string path = paths[i];
            // An asset already present still takes one frame, so progress always advances one path
            // per frame.
            if (!IsAssetLocal(path))
            {
                WWW www = new WWW(UpdateUrl + path);
                yield return www;
                if (string.IsNullOrEmpty(www.error))
                {
                    string file = OutsidePath(path);
                    Directory.CreateDirectory(Path.GetDirectoryName(file));
                    File.WriteAllBytes(file, www.bytes);
                }
                else
                {
                    // A failure is recorded and logged but still counts as done, so DoneCount
                    // reaches TotalCount; Error holds the last failure.
                    info.Error = www.error;
                    Debug.LogWarning("ResourceManager: download " + path + ": " + www.error);
                }
                www.Dispose();
            }
            else
            {
                yield return null;
            }
            info.DoneCount++;
            if (onProgress != null)
            {
                onProgress(key, info);
            }
        }
    }

    #endregion

    #region release

    public static void Destroy(Object obj)
    {
        // The null check also skips objects already destroyed, since they compare equal to null.
        if (obj != null)
        {
            Object.Destroy(obj);
        }
    }

    /// <summary>
    /// Drops cached assets of the kind (every kind for All, the persistent ones for Persistence).
    /// Persistent assets are kept unless includePersistent; unloadAssets also releases the assets
    /// that are no longer used.
    /// </summary>
    public static void Clear(EResType type, bool unloadAssets = false, bool includePersistent = false)
    {
        List<string> remove = new List<string>();
        foreach (KeyValuePair<string, CacheItem> kv in s_cache)
        {
            CacheItem item = kv.Value;
            // Example: Clear(Texture) drops the non-persistent texture entries; Clear(Persistence,
            // includePersistent: true) also drops every persistent entry, whatever its kind.
            bool match = type == EResType.All || item.type == type || (type == EResType.Persistence && item.persistent);
            if (match && (!item.persistent || includePersistent))
            {
                remove.Add(kv.Key);
            }
        }
        // Keys are collected first because a Dictionary cannot be changed while it is being
        // enumerated.
        for (int i = 0; i < remove.Count; i++)
        {
            s_cache.Remove(remove[i]);
        }
        // The shader and alpha-material caches are cleared only when persistent entries are
        // cleared for All, Persistence or Shader.
        if (includePersistent && (type == EResType.All || type == EResType.Persistence || type == EResType.Shader))
        {
            s_shaders.Clear();
            s_alphaMaterials.Clear();
        }
        if (unloadAssets)
        {
            // Dropping cache entries only releases references; Resources then frees the assets
            // that nothing else still holds.
            Resources.UnloadUnusedAssets();
        }
    }

    public static void ClearAll()
    {
        s_cache.Clear();
        s_shaders.Clear();
        s_alphaMaterials.Clear();
        // Pending callbacks and queued batches are thrown away, so those callbacks never run.
        s_pending.Clear();
        s_batches.Clear();
        Resources.UnloadUnusedAssets();
    }

    public static void GarbageCollect()
    {
        Resources.UnloadUnusedAssets();
        GC.Collect();
    }

    #endregion
}
