/*
 * Animates weapons and C4 being thrown and sends the main player's drop requests. OnDropGun and
 * OnDropC4 pick a ground point ahead of the player and send it to the server. Server throw
 * messages name the thrower and the drop uid. ThrowItem animates at once if that drop item is
 * ready, and otherwise parks the uid in uIdDic until dropsys_add_drop announces it. dropingItmeDic
 * tracks the tween moving each drop id, and Update keeps the drop button in step with the main
 * player.
 */
using System.Collections.Generic;
using UnityEngine;

public class DropGunBehavior : MonoBehaviour
{
    public static DropGunBehavior singleton;

    /// <summary>
    /// Converted from milliseconds to seconds, so a config value of 500 gives 0.5.
    /// </summary>
    private readonly float FLY_TIME;

    /// <summary>
    /// The most recently started tween, overwritten on each throw.
    /// </summary>
    private TweenPosition tweenPos;

    //当add dropitem通知没有收到，服务端先推送toc_fight_throw_weapon，则把action 保存下来
    private Dictionary<int, int> uIdDic = new Dictionary<int, int>();

    /// <summary>
    /// Maps a drop id to its flight tween. An entry is removed when that tween finishes or when the
    /// item is deleted from the scene.
    /// </summary>
    private Dictionary<int, TweenPosition> dropingItmeDic = new Dictionary<int, TweenPosition>();

    public DropGunBehavior()
    {
        singleton = this;

        FLY_TIME = (float)ConfigMisc.GetInt("drop_gun_fly_time") / 1000.0f;
    }

    private void Awake()
    {
        GameDispatcher.AddEventListener<int>("dropsys_add_drop", OnAddDropItem);
        GameDispatcher.AddEventListener<BasePlayer>("player_set_state", OnPlayerSetState);
        GameDispatcher.AddEventListener<DropItem>("dropsys_del_drop", OnDelDropItemInScene);

        NetLayer.AddHandler(this);
    }

    private void OnDestroy()
    {
        GameDispatcher.RemoveEventListener<int>("dropsys_add_drop", OnAddDropItem);
        GameDispatcher.RemoveEventListener<BasePlayer>("player_set_state", OnPlayerSetState);
        GameDispatcher.RemoveEventListener<DropItem>("dropsys_del_drop", OnDelDropItemInScene);

        NetLayer.RemoveHandler(this);

        // The maps are emptied and nulled, and singleton is cleared, so nothing keeps references
        // once the object is destroyed.
        uIdDic.Clear();
        uIdDic = null;
        dropingItmeDic.Clear();
        dropingItmeDic = null;

        singleton = null;
    }

    private void Update()
    {
        if (UIManager.IsOpen<PanelBattle>())
        {
            // If lose is true, the && short-circuits, so canDropWeapon is never read on a missing
            // main player.
            bool lose = (MainPlayer.singleton == null || !MainPlayer.singleton.isAlive) ;
            UIManager.GetPanel<PanelBattle>().ShowDropGunBtn(!lose && MainPlayer.singleton.canDropWeapon);
        }
    }

    public Vector3 findTargetPoint()
    {
        // Returns Vector3.zero when there is no living main player.
        if (MainPlayer.singleton == null || !MainPlayer.singleton.isAlive) return Vector3.zero;

        Vector3 p1 = MainPlayer.singleton.headPos;
        Vector3 p2 = MainPlayer.singleton.transform.position;
        // The ray runs from the head toward a point 2.5 units ahead at the feet, for up to 100
        // units, against building, player and air-wall layers. For example, with the head at
        // height 1.7 facing +z, the direction is (0, -1.7, 2.5).
        Vector3 p3 = p2 + MainPlayer.singleton.transform.forward*2.5f;
        Vector3 dir = p3 - p1;

        RaycastHit hit;
        Vector3 target;
        if (Physics.Raycast(p1, dir, out hit, 100, GameSetting.LAYER_MASK_BUILDING | GameSetting.LAYER_MASK_DMM_PLAYER | GameSetting.LAYER_MASK_AIR_WALL))
        {
            Vector3 targetOnGround = hit.point;
            // A hit is pulled back 0.3 units toward the player, and a miss falls back to the feet.
            // In both cases the point is lifted 1 unit before callers project it to the ground.
            target = targetOnGround - MainPlayer.singleton.transform.forward * 0.3f;
        }
        else {
            target = p2;
        }
        target.y += 1;

        return target;
    }

    public void OnDropGun()
    {
        // Only the gun drop marks bag_selected; the C4 path does not.
        Singleton<PlayerBattleModel>.Instance.bag_selected = true;

        Vector3 target = findTargetPoint();
        target = SceneManager.GetGroundPoint(target);

        tos_fight_throw_weapon data = new tos_fight_throw_weapon();
        data.pos = target;
        NetLayer.Send(data);
    }

    public void OnDropC4()
    {
        Vector3 target = findTargetPoint();
        target = SceneManager.GetGroundPoint(target);

        tos_fight_throw_cfour data = new tos_fight_throw_cfour();
        data.pos = target;
        NetLayer.Send(data);
    }


    //表现武器或c4掉落
    private void OnAddDropItem(BasePlayer player, DropItem item)
    {
        // Throws from dead, released or uninitialised players, or for released items, are ignored.
        if (player == null || player.serverData == null || !player.isAlive || player.released ||
            player.gameObject == null || item == null || item.released) return;

        int itemId = item.dropID;
        GameObject go = item.gameObject;

        if (!DropItemManager.singleton.IsWeapon(itemId) && !DropItemManager.singleton.IsBomb(itemId)
            || go == null)
        {
            Logger.Error("OnAddDropItem, no item, id: " + itemId + ", go: " + go);
            return;
        }

        // The item already sits at its final position, and the tween carries it there from near
        // the thrower.
        Vector3 targetPos = go.transform.position;

        Vector3 playerEuler = player.transform.localEulerAngles;
        Vector3 euler = go.transform.localEulerAngles;
        euler.y = playerEuler.y;//直接用实体表现层调用playerEuler是不行，数据还没设置过来
        go.transform.localEulerAngles = euler;

        Vector3 displayPos = player.headPos;
        // The start point is the head lowered by height/2 - 0.7 and moved 0.2 forward. For
        // example, with a height of 1.8, it ends up 0.2 below the head.
        displayPos.y -= player.height / 2 - 0.7f;
        displayPos += player.transform.forward * 0.2f;

        tweenPos = TweenPosition.Begin(go, FLY_TIME, targetPos);
        tweenPos.worldSpace = true;

        // A later throw with the same drop id replaces the earlier entry.
        this.dropingItmeDic[itemId] = tweenPos;
        // The callback compares against this local copy rather than the shared field. A later
        // throw that overwrites the field cannot make an older tween remove the newer entry.
        TweenPosition tween = tweenPos;

        item.isMoving = true;

        // The tween is reset before from and to are set, so it replays from displayPos even if it
        // was reused.
        this.tweenPos.ResetToBeginning();
        this.tweenPos.from = displayPos;
        this.tweenPos.to = targetPos;
        this.tweenPos.SetOnFinished(() =>
        {
            item.isMoving = false;
            TweenPosition current;
            if(this.dropingItmeDic.TryGetValue(itemId, out current) && current == tween)
            {
                this.dropingItmeDic.Remove(itemId);
            }

        });

        this.tweenPos.Play(true);
    }

    private void OnDelDropItemInScene(DropItem item)
    {
        int itemId = item.dropID;

        // Only the tracking entry is removed here.
        if (this.dropingItmeDic.TryGetValue(itemId, out tweenPos))
        {
            this.dropingItmeDic.Remove(itemId);
        }

    }

    private void OnPlayerSetState(BasePlayer player)
    {
        if (player == null) return;

        // The button and image are hidden as soon as the main player dies, without waiting for the
        // next Update.
        if(player == MainPlayer.singleton && player.isAlive == false)
        {
            if(UIManager.IsOpen<PanelBattle>())
            {
                UIManager.GetPanel<PanelBattle>().ShowDropGunBtn(false);
                UIManager.GetPanel<PanelBattle>().ShowDropGunImg(false, null);
            }
        }
    }

    //===========处理add投掷的武器，但是add dropitem通知没有收到，服务端先推送toc_fight_throw_weapon
    private void OnAddDropItem(int uId)
    {
        // The uIdDic entry is removed only after a successful replay. If the item or player is
        // still not ready, the entry stays for a later add event.
        if(uIdDic.ContainsKey(uId))
        {
            int from = uIdDic[uId];

            DropItem item = DropItemManager.singleton.GetDropItemByUID(uId);
            if (item == null || !item.isInited)
            {
                Logger.Error("again---- no drop item, uid: " + uId + ", form: " + from);
                return;
            }

            BasePlayer player = WorldManager.singleton.GetPlayerById(from);
            if (player == null || player.serverData == null || !player.isAlive)
            {
                Logger.Error("again---- player not alive, id: " + from);
                return;
            }

            OnAddDropItem(player, item);

            uIdDic.Remove(uId);
        }
    }

    private void ThrowItem(int from, int uid)
    {
        DropItem item = DropItemManager.singleton.GetDropItemByUID(uid);
        if(item == null || !item.isInited)
        {
            // The drop item is not ready yet, so the thrower is parked under the uid until
            // dropsys_add_drop arrives.
            uIdDic.Add(uid, from);
            return;
        }

        BasePlayer player = WorldManager.singleton.GetPlayerById(from);
        if (player == null || player.serverData == null || !player.isAlive)
        {
            Logger.Error("Toc_fight_throw_weapon player not alive, id: " + from);
            return;
        }

        OnAddDropItem(player, item);
    }

    /// <summary>
    /// Weapon and C4 throw messages share the same ThrowItem path.
    /// </summary>
    private void Toc_fight_throw_weapon(toc_fight_throw_weapon data)
    {
        int from = data.from;
        int uid = data.drop_uid;

        ThrowItem(from, uid);
    }

    private void Toc_fight_throw_cfour(toc_fight_throw_cfour data)
    {
        int from = data.from;
        int uid = data.drop_uid;

        ThrowItem(from, uid);
    }

}
