/// <summary>
/// Resource paths of models, effects, animations and maps. A battle map's scene is "map_" + id
/// (SceneManager takes such scenes for battle maps) and the hall's is "Empty"; the map's bundles sit under "Scenes/".
/// </summary>
public static class PathHelper
{
    public static string GetRolePrefabPath(string model)
    {
        return "Roles/" + model;
    }

    public static string GetDmmPrefabPath(string model)
    {
        return "Roles/Dmm/" + model;
    }

    public static string GetWidgetPath(string model)
    {
        return "Roles/Decoration/" + model;
    }

    public static string GetWeaponPrefabPath(string model)
    {
        return "Weapons/" + model;
    }

    public static string GetEffectPrefabPath(string effect)
    {
        return "Effect/" + effect;
    }

    public static string GetWeaponAni(string aniName)
    {
        return "Animations/Weapon/" + aniName;
    }

    public static string GetCameraAni(string aniName)
    {
        return "Animations/Camera/" + aniName;
    }

    public static string GetEmptyScenePath()
    {
        return "Empty";
    }

    public static string GetBattleScenePath(int mapId)
    {
        return "map_" + mapId;
    }

    public static string GetScenePrefabPath(int mapId)
    {
        return "Scenes/" + GetBattleScenePath(mapId) + "_prefab";
    }

    public static string GetLightMapPath(int mapId)
    {
        return "Scenes/" + GetBattleScenePath(mapId) + "_lightmap";
    }

    public static string GetLightProbePath(int mapId, string lightProbe)
    {
        return "Scenes/" + GetBattleScenePath(mapId) + "_" + lightProbe;
    }
}
