/// <summary>Tests and masks over the physics layers that GameSetting reads from the layer names.</summary>
public static class LayerUtil
{
    public static bool IsBuildLayer(int layer)
    {
        return layer == GameSetting.LAYER_VALUE_BUILDING;
    }

    public static bool IsBuildOrAirWallLayer(int layer)
    {
        return layer == GameSetting.LAYER_VALUE_BUILDING || layer == GameSetting.LAYER_VALUE_AIR_WALL;
    }

    public static bool IsDeathBoxLayer(int layer)
    {
        return layer == GameSetting.LAYER_VALUE_DEATH_BOX;
    }

    public static bool IsFriendPlayerLayer(int layer)
    {
        return layer == GameSetting.LAYER_VALUE_OTHER_PLAYER_FRIEND;
    }

    public static bool IsEnemyPlayerLayer(int layer)
    {
        return layer == GameSetting.LAYER_VALUE_OTHER_PLAYER_ENEMY;
    }

    /// <summary>Any player but the local one: friends, enemies, neutral players, hide-mode objects and story actors.</summary>
    public static bool IsOtherPlayerLayer(int layer)
    {
        return layer == GameSetting.LAYER_VALUE_OTHER_PLAYER_FRIEND
            || layer == GameSetting.LAYER_VALUE_OTHER_PLAYER_ENEMY
            || layer == GameSetting.LAYER_VALUE_OTHER_PLAYER
            || layer == GameSetting.LAYER_VALUE_DMM_PLAYER
            || layer == GameSetting.LAYER_VALUE_STORY_PLAYER;
    }

    public static bool IsPlayerLayer(int layer)
    {
        return layer == GameSetting.LAYER_VALUE_MAIN_PLAYER || IsOtherPlayerLayer(layer);
    }

    public static int GetBuildingLayerMask()
    {
        return GameSetting.LAYER_MASK_BUILDING;
    }

    public static int GetPlayerLayerMask()
    {
        return GameSetting.LAYER_MASK_MAIN_PLAYER
            | GameSetting.LAYER_MASK_OTHER_PLAYER_FRIEND
            | GameSetting.LAYER_MASK_OTHER_PLAYER_ENEMY
            | GameSetting.LAYER_MASK_OTHER_PLAYER
            | GameSetting.LAYER_MASK_DMM_PLAYER
            | GameSetting.LAYER_MASK_STORY_PLAYER;
    }

    /// <summary>What an explosion can reach: the scene and every player.</summary>
    public static int GetHitableLayerMask()
    {
        return GetBuildingLayerMask() | GetPlayerLayerMask();
    }

    /// <summary>What the local player's shots stop at: the scene and the other players (friends block but take no hit).</summary>
    public static int GetBattleInteractiveLayerMask()
    {
        return GameSetting.LAYER_MASK_BUILDING
            | GameSetting.LAYER_MASK_OTHER_PLAYER_FRIEND
            | GameSetting.LAYER_MASK_OTHER_PLAYER_ENEMY
            | GameSetting.LAYER_MASK_OTHER_PLAYER
            | GameSetting.LAYER_MASK_DMM_PLAYER;
    }
}
