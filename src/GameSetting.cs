/*
 * Holds the game's tuning values in one class whose members are all static: compile-time
 * constants, static fields for camera, player, sound, damage-tip, aiming and minimap behaviour,
 * feature switches, and the names of Unity layers. Other code reads these members directly. Init
 * must run before any LAYER_VALUE_ or LAYER_MASK_ field is read, because those fields start at 0
 * and only Init fills them. Init also caches the first row of the game setting table in
 * configGameSettingLine. Fields declared const cannot change, while the plain static fields can be
 * reassigned at runtime.
 */
using UnityEngine;

/**游戏设定，里面放编辑器设定或不变的常量**/
public class GameSetting {

	/**引擎帧率设定**/
    public static int FRAME_RATE = 40;
    public static bool DEBUG = false;
	public const float FIRE_RAYTEST_LENGTH = 1000f;	//射线检测长度
	public const float FIRE_LINE_EFFECT_DISTANCE = 100f;	//火线特效射出距离
    public const float GUN_RAYHITPOS_DISTANCE = 20f;    //枪射线检测距离
	public const float CAMERA_DRAG_FACTOR = 0.2f;	//摄像机拖拽系数
	/// <summary>
	/// Together with the MAX below this gives a range of 10 to 170; GRAVITY_JUMPUP also returns
	/// this value, so changing it changes that property too.
	/// </summary>
	public const float CAMERA_MODE_FOLLOW_ROTY_MIN = 10f;	//跟随模式摄像头上下摆动弧度最小值
	public const float CAMERA_MODE_FOLLOW_ROTY_MAX = 170f;	//跟随模式摄像头上下摆动弧度最大值
	public const float CAMERA_MODE_FOLLOW_DELTA_HEIGHT = 1.7f;	//跟随模式距离主角坐标相对高度
	public const float CAMERA_MODE_FOLLOW_DISTANCE = 2f;	//跟随模式相机距离
	public const float CAMERA_MODE_FIXEDPOS_HEIGHT = 2f;	//固定位置模式距离主角坐标相对高度
	public const float CAMERA_MODE_FIXEDPOS_DISTANCE = 6f;	//固定位置模式相机距离
	/// <summary>
	/// A narrower range, 20 to 80, than the follow mode's 10 to 170.
	/// </summary>
	public const float CAMERA_MODE_RESCURE_ROTY_MIN = 20f;	//救人模式摄像头上下摆动弧度最小值
	public const float CAMERA_MODE_RESCURE_ROTY_MAX = 80f;	//救人模式摄像头上下摆动弧度最大值
	public const float CAMERA_RAYTEST_OFFSET = 0.3f;	//摄像机射线检测随机值大小   nr
	/**角色操作：主角位置矫正时间**/
    public const float PLAYER_SETPOS_JUMP_TIMEOUT = 1f;
    public const float AIM_NAME_HEGIHT_RATE = 0.1f;    //瞄准点名称显示高度系数
    public const int MAX_EXIST_PROJECTILE_SIZE = 5;     //同时存在的子弹数量上限
    public const string GUN_EFFECT_MAT_TYPE = "mat_effect_gun";   //枪击中材质特效类型
	
    /// <summary>
    /// Assigned only by Init, so it is null until Init has run.
    /// </summary>
    static public ConfigGameSettingLine configGameSettingLine;	//游戏设定表数据

	/**规则设定表控制**/
	public static EptVector3 MAIN_PLAYER_SCENECAMERA_LOCALPOS = new EptVector3();
	public static Vector3 MAIN_PLAYER_SCENECAMERA_LOCALROT = new Vector3();
    public static float EffectPosZOffset = 0f;
    public static float MPColliderRadius = 0.4f;          //主玩家角色Collider半径
    public static float MPStepOffset = 0.25f;             //主玩家攀爬高度
    public static float OPColliderRadius = 0.4f;          //其他玩家角色Collider半径
    public static float PlayerColliderSlope = 40f;         //玩家角色Collider攀爬斜率
    /// <summary>
    /// Has no initializer, so it is null until something assigns an array.
    /// </summary>
    public static float[] IodLevelDistance;
    /// <summary>
    /// These getters return fixed values and have no setters, so unlike the static fields around
    /// them they cannot be changed at runtime.
    /// </summary>
    public static float PLAYER_JUMP_MAX_HEIGHT
    {
        get
        {
            return 1;      //主玩家起跳高度
        }
    }
    /// <summary>
    /// Evaluates to 10 by reading CAMERA_MODE_FOLLOW_ROTY_MIN rather than a literal of its own.
    /// </summary>
    public static float GRAVITY_JUMPUP
    {
        get
        {
            return CAMERA_MODE_FOLLOW_ROTY_MIN;
        }
    }
    /// <summary>
    /// 25, against the 10 that GRAVITY_JUMPUP returns.
    /// </summary>
    public static float GRAVITY
    {
        get
        {
            return 25;
        }
    }

	/**操作及效果类控制**/
	public static string CONTROL_TYPE = "";	//操作类型  nr
	public static float SOUND_VOLUME_EXPLORE = 2.0F; //探索音效大小
	public static float SOUND_VOLUME_BATTLE = 1.0F;	//战斗音效大小
	public static float SOUND_VOLUME_UI = 1.0F;	//UI音效大小
	public static float SWITCH_WEAPON_SOUND_PLAY_MIN_INTERVAL = 2f;	//切换武器播放音效最小间隔
    /// <summary>
    /// Feature switches that default to on; any code can turn one off by assigning false.
    /// </summary>
    public static bool enableGunFire = true;
    public static bool enableGunShell = true;
    public static bool enableDanheng = true;
    public static bool enableOPRayTest = true;
    public static bool enableBattleUI = true;
    public static bool enableSmallMap = true;
    public static bool enableSound = true;
    public static bool enableUIWorldAchievement = true;
    public static bool enableUISelfAchievement = true;
    public static bool enableUIKillList = true;
    public static bool enableRigRot = true;
    /// <summary>
    /// Logging and message switches that default to off.
    /// </summary>
    public static bool enableCameraLog = false;
    public static bool checkCheat = true;
    public static bool openGravity = true;
    public static bool openJumpUp = true;
    public static bool jumpUpMsg = false;
    public static bool openMove = true;
    public static bool fireRateMsg = false;
    public static bool openCheckPosMsg = false;
    public static bool openFireHitInfo = false;
	public static bool openExporePoint = false;

    /**层名称及掩码**/
    public static string LAYER_NAME_DEFAULT = "Default";
    public static string LAYER_NAME_MAIN_PLAYER = "MainPlayer";
    public static string LAYER_NAME_OTHER_PLAYER_FRIEND = "OtherPlayer_Friend";
    public static string LAYER_NAME_OTHER_PLAYER_ENEMY = "OtherPlayer_Enemy";
    public static string LAYER_NAME_OTHER_PLAYER = "OtherPlayer";
    public static string LAYER_NAME_DMM_PLAYER = "DmmPlayer";
    public static string LAYER_NAME_STORY_PLAYER = "StoryPlayer";
    public static string LAYER_NAME_AUTOTARGET = "AutoTarget";
    public static string LAYER_NAME_BUILDING = "Building";
    public static string LAYER_NAME_AIR_WALL = "AirWall";
    public static string LAYER_NAME_BULLET = "Bullet";
    public static string LAYER_NAME_UI = "UI";
    public static string LAYER_NAME_BATTLE_EFFECT = "BattleEffect";
    public static string LAYER_NAME_SCENE_EFFECT = "SceneEffect";
    public static string LAYER_NAME_DEATH_BOX = "DeathBox";
    public static string LAYER_NAME_FREEVIEW_PLAYER = "FreeviewPlayer";
    public static string LAYER_NAME_SKYBOX = "SkyBox";
    public static string LAYER_NAME_MAINPLAYER_TRIGGER = "MainPlayerTrigger";

    /// <summary>
    /// Layer indices filled by Init. Before that they are all 0, which is also the index of Unity's
    /// built-in Default layer, so every value reads as Default.
    /// </summary>
    public static int LAYER_VALUE_DEFAULT = 0;
    public static int LAYER_VALUE_MAIN_PLAYER = 0;
    public static int LAYER_VALUE_OTHER_PLAYER_FRIEND = 0;
    public static int LAYER_VALUE_OTHER_PLAYER_ENEMY = 0;
    public static int LAYER_VALUE_OTHER_PLAYER = 0;
    public static int LAYER_VALUE_DMM_PLAYER = 0;
    public static int LAYER_VALUE_STORY_PLAYER = 0;
    public static int LAYER_VALUE_AUTOTARGET = 0;
    public static int LAYER_VALUE_BUILDING = 0;
    public static int LAYER_VALUE_AIR_WALL = 0;
    public static int LAYER_VALUE_BULLET = 0;
    public static int LAYER_VALUE_UI = 0;
    public static int LAYER_VALUE_SKYBOX = 0;
    public static int LAYER_VALUE_BATTLE_EFFECT = 0;
    public static int LAYER_VALUE_SCENE_EFFECT = 0;
    public static int LAYER_VALUE_DEATH_BOX = 0;
    public static int LAYER_VALUE_FREEVIEW_PLAYER = 0;
    public static int LAYER_VALUE_MAINPLAYER_TRIGGER = 0;

    /// <summary>
    /// Single-bit masks set by Init to 1 &lt;&lt; layer. Before Init they are 0, which selects no
    /// layer. There is no mask field for BULLET, SKYBOX, BATTLE_EFFECT, SCENE_EFFECT or
    /// MAINPLAYER_TRIGGER, so those names only get a value.
    /// </summary>
    public static int LAYER_MASK_DEFAULT = 0;
    public static int LAYER_MASK_MAIN_PLAYER = 0;
    public static int LAYER_MASK_OTHER_PLAYER_FRIEND = 0;
    public static int LAYER_MASK_OTHER_PLAYER_ENEMY = 0;
    public static int LAYER_MASK_OTHER_PLAYER = 0;
    public static int LAYER_MASK_DMM_PLAYER = 0;
    public static int LAYER_MASK_STORY_PLAYER = 0;
    public static int LAYER_MASK_AUTOTARGET = 0;
    public static int LAYER_MASK_BUILDING = 0;
    public static int LAYER_MASK_AIR_WALL = 0;
    public static int LAYER_MASK_UI = 0;
    public static int LAYER_MASK_DEATH_BOX = 0;
    public static int LAYER_MASK_FREEVIEW_PLAYER = 0;

    /**摄像机深度**/
    public static int CAMERA_DEEPTH_SCENECAMERA = 0;
    public static int CAMERA_DEEPTH_MAINPLAYER_CAMERA = 1;
    public static int CAMERA_DEEPTH_SCENE_TEX_CAMERA = 2;

    /**FOV**/
    public static int FOV_SCENE_CAMERA_DEFAULT = 45;
    public static int FOV_MAINPLAYER_CAMERA = 60;
    /// <summary>
    /// 32, narrower than the normal main-player 60.
    /// </summary>
    public static int FOV_SNIPER_MAINPLAYER_CAMERA = 32;
	public static float MAINPLAYER_CAMERA_NEARPLANE = 0.001f;
	public static float MAINPLAYER_CAMERA_FARPLANE = 10f;	//摄像机最大距离

	/**玩家角色摄像机位置、角度控制**/
	public static Vector3 MAIN_PLAYER_CAMERA_LOCALPOS = new Vector3();			//摄像机相对玩家角色位置
	public static Vector3 MAIN_PLAYER_CAMERA_LOCALROT = new Vector3();			//摄像机摆动旋转
	/// <summary>
	/// Only the y part is set, 0.15 below the normal camera position.
	/// </summary>
	public static Vector3 MAIN_PLAYER_CAMERA_MOVEDOWNPOS = new Vector3( 0, -0.15f, 0);//起跳时摄像机相对摄像机正常位置的偏移
	public static float MAIN_PLAYER_CAMERA_MOVEDOWN_TIME = 0.15f;	//手机端横向左右移动时，相机下移的时间
	public static float MAIN_PLAYER_CAMERA_MOVEUP_TIME = 0.1f;	//手机端横向左右移动时，相机上移的时间
    public static float MAIN_PLAYER_CAMERA_MOVE_GRAVITY_TIME = 0.25f;    //起跳时摄像机逐渐回到初始位置的插值时间
    public static float WATCH_DEAD_CAMERA_DISTANCE = 5f;        //观察真实死亡位置时，摄像机相对于位置的距离
    public static float WATCH_DEAD_CAMERA_HEIGHT = 1.5f;        //观察真实死亡位置时，摄像机相对于位置的高度
    public static float WATCH_DEAD_CAMERA_ROTATION_X = 10f;        //观察真实死亡位置时，摄像机相对于位置的角度

	/**角色表现控制**/
	public static float PLAYER_COLLIDER_HEIGHT_STAND = 1.7f;		//玩家角色碰撞体站立高度
	public static float PLAYER_COLLIDER_HEIGHT_CROUCH = 1.2f;		//玩家角色碰撞体蹲地高度
	public static float PLAYER_CHARACTERCONTROLLER_CENTER_OFFSET = -0.01f;		//玩家角色碰撞体相对角色坐标原点的y轴偏移
	public static float PLAYER_GROUNDCHECK_HEIGHT_OFFSET = 0.1f;		//玩家角色碰撞体跳动检测高度
	public static float PLAYER_GROUNDED_OFFSET = 0.04f;		//角色判断为落地的偏移值
	public static float PLAYER_HEAD_SLOT_OFFSET = 0f;		//角色头部挂点偏移
	public static float PLAYER_NOTMOVE_SEND_POS_INTERVAL = 2f;		//玩家角色静止时更新自己位置的发送间隔
	/**角色操作：其他玩家位置矫正时间**/
	public static float PLAYER_SETPOS_TIMEOUT = 3f;
	public static float DamageTipsTotalTime = 0.8f;    //伤害飘字总时间
    public static float DamageTipsTweenTime = 0.5f;    //伤害飘字Tween时间
    public static int DamageTipsFontSize = 22;      //伤害飘字Font大小
    /// <summary>
    /// Each Vector2 holds two numbers for one tip property: -1 and 1 for X, 1 and 2 for Y, 0.5 and
    /// 1 for scale.
    /// </summary>
    public static Vector2 DamageTipsPosRamdomX = new Vector2(-1, 1);     //伤害飘字X轴偏移
    public static Vector2 DamageTipsPosRamdomY = new Vector2(1, 2);     //伤害飘字Y轴偏移
    public static Vector2 DamageTipsScaleChange = new Vector2(0.5f, 1);   //伤害飘字缩放变化

	public static float PLAYER_AIM_BACK_CENTER_DELAY = 0.5f;		//准星离开自动移动状态后的等待时间
	public static float PLAYER_AIM_BACK_CENTER_SPEED = 6f;	//静止回准星速度
	public static float PLAYER_AIM_ROTATE_SPEED = 40f;	//静止回准星旋转速度
    public static float PLAYER_CROSSHAIR_AIM_SPEED = 200f;  //自动瞄准中心时准星移动速度
	/// <summary>
	/// Per their comments, the speed starts at 3, rises by ACC 1 and stops at MAX_SPEED 10; keep
	/// the initial speed at or below the maximum.
	/// </summary>
	public static float PLAYER_AIM_BACK_CENTER_INIT_SPEED = 3f;         //静止回准星速度初速度(摄像头会回正)
    public static float PLAYER_AIM_BACK_CENTER_ACC = 1f;                //静止回准星加速度(摄像头会回正)
    public static float PLAYER_AIM_BACK_CENTER_MAX_SPEED = 10f;          //静止回准星最大速度(摄像头会回正)
    public static float PLAYER_AIM_OPERATION_SPEED = 10f;               //静止回准星速度不变(摄像头不会回正)
    public static float PLAYER_AIM_BACK_KEEP_INIT_SPEED_TIME = 10f;     //静止回准星速度不变保持时间(摄像头会回正)
    public static float OTHER_PLAYER_JUMP_COMPLETE_CHECK_INTERVAL = 0.2f;		//其他玩家角色判断起跳是否结束的间隔
	public static float OTHER_PLAYER_DEAD_DISAPPEAR_TIME = 2.5f;		//其他玩家角色死亡后消失时间
	public static float FOLLOW_PLAYER_DEFAULT_VERTICAL_ROTATE = -20f;		//跟随主角时摄像机默认竖直朝向偏移值
	public static float PLAYER_SWITCHWEAPON_SEND_PROTO_INTERVAL = 0.2f;		//玩家换枪协议发送间隔时间
	public static float PLAYER_JUMP_MOVE_SLOW_TIME = 0.7f;		//起跳后摄像机移动缓慢时间
	public static float PLAYER_SET_ALPHA_TIME = 1f;		//角色设置透明速度
	public static float PLAYER_SET_SCALE_TIME = 1f;	//角色设置比例速度
	public static float PLAYER_SET_FOV_TIME = 1f;	//角色设置视野大小速度
    public static float PLAYER_BORN_CHECK_OTHERPLAYER_DISTANCE = 5f;   //玩家出生时检测周围玩家位置，以免卡住
    public static float FightAchieveEffectDelay = 0.5f;

    public static float AIM_POINT_RAYTEST_INTERVAL = 0.1f;      //瞄准点射线测试更新间隔
    public static float GRAVITY_RAY_DISTANCE = 50f;             //重力检测射线长度

    /**主玩家角色武器信息**/
    public static float MPSpeedFactor = 1.01f;      //主玩家移动速度补偿系数
    public static float MPFireFactor = 1.01f;       //主玩家射速补偿系数

    /**迷你地图控制**/
    public static int smallMapUpdateFrameInterval = 6;            //迷你地图更新间隔

    /// <summary>Takes the game setting table's line and sets each LAYER_VALUE_x/LAYER_MASK_x from LAYER_NAME_x.</summary>
    public static void Init()
    {
        // Takes row 0 of the ConfigGameSetting table, so ConfigManager must already hold that
        // table; an empty m_dataArr throws IndexOutOfRangeException here.
        configGameSettingLine = ConfigManager.GetConfig<ConfigGameSetting>().m_dataArr[0];
        // GetFields with no flags returns the public fields, static ones included, so every
        // LAYER_NAME_ field is visited.
        foreach (var f in typeof(GameSetting).GetFields())
        {
            // Any field whose name lacks this prefix is skipped, consts and the VALUE and MASK
            // fields among them.
            if (!f.Name.StartsWith("LAYER_NAME_")) continue;
            // NameToLayer returns -1 for a name that is not a defined layer, and that -1 is what
            // gets stored.
            int layer = LayerMask.NameToLayer((string)f.GetValue(null));
            // For example, LAYER_NAME_BUILDING maps to LAYER_VALUE_BUILDING here and to
            // LAYER_MASK_BUILDING on the next line.
            var v = typeof(GameSetting).GetField(f.Name.Replace("_NAME_", "_VALUE_"));
            var m = typeof(GameSetting).GetField(f.Name.Replace("_NAME_", "_MASK_"));
            // A null field means the name has no partner of that kind, so it is skipped; the null
            // target works because the fields are static.
            if (v != null) v.SetValue(null, layer);
            // A layer at index 9 gives 1 << 9 = 512.
            if (m != null) m.SetValue(null, 1 << layer);
        }
    }
}
