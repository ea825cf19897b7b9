using UnityEngine;

/// <summary>
/// Fixed values of the game: item types and subtypes as the item tables spell them, role model types,
/// game rule names, and a few sentinels.
/// </summary>
public static class GameConst
{
    public const string Battle = AtlasName.Battle;

    public const string ITEM_TYPE_EQUIP = "EQUIP";
    public const string ITEM_TYPE_ROLE = "ROLE";
    public const string ITEM_TYPE_ITEMS = "ITEMS";
    public const string ITEM_TYPE_MATERIAL = "MATERIAL";
    public const string ITEM_TYPE_MONEY = "MONEY";
    public const string ITEM_TYPE_CORPS = "CORPS";

    public const string WEAPON_SUBTYPE_WEAPON1 = "WEAPON1";
    public const string WEAPON_SUBTYPE_WEAPON2 = "WEAPON2";
    public const string WEAPON_SUBTYPE_DAGGER = "DAGGER";
    public const string WEAPON_SUBTYPE_GRENADE = "GRENADE";
    public const string WEAPON_SUBTYPE_FLASHBOMB = "FLASHBOMB";
    public const string WEAPON_SUBTYPE_ACCESSORY = "ACCESSORY";
    public const string WEAPON_SUBTYPE_BULLET = "BULLET";
    public const string WEAPON_SUBTYPE_SKILLWEAPON = "SKILLWEAPON";

    public const string ITEMS_SUBTYPE_MERGE = "MERGE";
    public const string ITEMS_SUBTYPE_HERO = "HERO";
    public const string ITEMS_SUBTYPE_RENAMECARD = "RENAMECARD";
    public const string ITEMS_SUBTYPE_BUFFCARD = "BUFFCARD";
    public const string ITEMS_SUBTYPE_OBJECT = "OBJECT";

    public const string ROLE_SUBTYPE_ROLE = "ROLE";
    public const string ROLE_SUBTYPE_BASE = "BASE";
    public const string ROLE_SUBTYPE_BOSS = "BOSS";
    public const string ROLE_SUBTYPE_OBJECT = "OBJECT";

    // BasePlayer.m_iModelType: 0 the normal role, 1 a hide-mode object (RoleCamp 4), 2 a story actor.
    public const int ROLE_TYPE_NEW = 0;
    public const int ROLE_TYPE_DMM = 1;
    public const int ROLE_TYPE_STORY = 2;

    public const string ROLE_DEFAULT_ARM_MODEL = "arm_default";
    public const string ROLE_DEFAULT_ARM_MODEL_GIRL = "arm_default_girl";

    public const string GAME_RULE_KING_SOLO = "king_solo";
    public const string GAME_RULE_KING_CAMP = "king_camp";
    public const string GAME_RULE_HIDE = "hide";
    public const string GAME_RULE_GUNDAM = "gundam";

    public const string DROP_ITEM_ZOMBIE = "zombie";

    public static readonly string[] SHADER_LIST_PARTICLE =
    {
        "FPS/Additive", "FPS/Additive_TintColor", "FPS/AlphaBlend", "FPS/AlphaBlend_TintColor", "FPS/Multiply",
    };

    /// <summary>Marks a position or rotation that has not been given yet.</summary>
    public static readonly Vector3 Vector4399 = new Vector3(4399f, 4399f, 4399f);

    /// <summary>Added to a position set from the server, so the character controller starts just above the floor.</summary>
    public static readonly Vector3 SetPosOffset = new Vector3(0f, 0.05f, 0f);

    /// <summary>An item's AddRule: 1 and 4 are kept for a time (shown in days), the others are counted.</summary>
    public enum EnumItemTime
    {
        BaseTime = 1,
        AddTime = 4,
        chargingcycle = 5,
    }

    /// <summary>A role item's RoleCamp: the side that may use it.</summary>
    public enum enumRoleRide
    {
        ROLE_RIDE_TYPE_ENEMY = 2,
    }
}
