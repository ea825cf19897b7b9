/*
 * Keeps the client's drop items for the current battle and runs the main player's pickup flow.
 * Network handlers pass new drops to DropItems and remove picked ones by server uid from
 * m_dicSceneDropItems. Removed or expired instances wait per dropID in m_dicCacheDropItems for
 * reuse, and every instance created is also listed in m_listAllDropItems so leaving the scene can
 * destroy them all. Trigger events from DropItemEvent decide the single pickable item, whose
 * pickup request is sent at once or after a progress bar lasting the config CD. The constructor
 * sets the static singleton that the static network handlers use.
 */
using UnityEngine;
using System.Collections.Generic;


public partial class DropItemManager
{
    #region static define
    private static ConfigDropItem m_configDropItem;
    #endregion
    /// <summary>
    /// Reused each frame by Update to snapshot scene items, so items can be removed from the
    /// dictionary during the update.
    /// </summary>
    private List<DropItem> listToRemove = new List<DropItem>();

    #region define
    public static DropItemManager singleton;

    /// <summary>
    /// Active items keyed by server uid.
    /// </summary>
    private Dictionary<int, DropItem> m_dicSceneDropItems;
    /// <summary>
    /// Idle instances per dropID waiting for reuse; GetDropItem takes from the end of each list.
    /// </summary>
    private Dictionary<int, List<DropItem>> m_dicCacheDropItems;
    private List<DropItem> m_listAllDropItems;
    /// <summary>
    /// The one item the main player can pick up now, or null. It is set on entering range and
    /// cleared by pickup, leaving, death or server removal.
    /// </summary>
    private DropItem m_pickable_item;
    #endregion

    #region private function
    public DropItemManager()
    {
         // A second construction only logs an error; the newer instance still replaces the
         // singleton.
         if (singleton != null)
            Logger.Error("DropItemManager is singleton!");
         singleton = this;

        m_dicSceneDropItems = new Dictionary<int, DropItem>();
        m_dicCacheDropItems = new Dictionary<int, List<DropItem>>();
        m_listAllDropItems = new List<DropItem>();

        GameDispatcher.AddEventListener("game_battle_scene_loaded", OnEnterBattleScene);
        GameDispatcher.AddEventListener("game_exit_battle_scene", OnExitBattleScene);
        GameDispatcher.AddEventListener<GameObject, DropItem>("dropitem_gameobject_enter_pick_up_distance", OnEnterDropItemDistance);
        GameDispatcher.AddEventListener<GameObject, DropItem>("dropitem_gameobject_leave_pick_up_distance", OnLeaveDropItemDistance);
        GameDispatcher.AddEventListener<BasePlayer, BasePlayer, int, int>("player_killed", OnPlayerDie);
    }

    /// <summary>
    /// Built on first use, then reused by both pickup paths. Its OnTimeOut callback reads
    /// m_pickable_item when it fires, so it acts on whichever item is pickable at that moment.
    /// </summary>
    private ProgressBarProp prop;
    private void OnEnterDropItemDistance(GameObject goEnter, DropItem which)
    {
        if(canPickUp(goEnter, which))
        {
            var info = ConfigManager.GetConfig<ConfigDropItem>().GetLine((object)which.dropID);
            if (info == null)
            {
                Logger.Error("OnEnterDropItemDistance, no config, id: " + which.dropID);
                return;
            }
            // Each new item in range replaces the previous pickable item.
            m_pickable_item = which;
            // Order matters here: PickableItemId reads m_pickable_item, so the request must go out
            // before the field is cleared, or it would carry -1.
            System.Action func = () =>
            {
                GameDispatcher.Dispatch<DropItem>("dropsys_pre_pickup", m_pickable_item);
                NetLayer.Send(new tos_fight_pickup_drop_item() { uid = PickableItemId });
                m_pickable_item = null;
            };
            // The timed pickup applies only when CD is positive and AutoPickUp is 1. Any other
            // combination, such as CD 2 with AutoPickUp 0, sends the request at once below.
            if (info.CD > 0 && info.AutoPickUp == 1)
            {
                
                // A reset_bullets drop is not auto-collected while the current weapon still has
                // ammo both in the clip and in reserve.
                if (which.dropItemConfigLine.DropType == "reset_bullets" && MainPlayer.singleton.curWeapon.hasAmmoCurClip && MainPlayer.singleton.curWeapon.hasAmmo)
                    return;

                // Without an open battle panel, the timed path shows nothing and sends nothing.
                if (UIManager.IsOpen<PanelBattle>())
                {
                    // During a transport challenge while transporting, a tip is shown and the
                    // pickup is refused.
                    if (SurvivalBehavior.singleton != null && WorldManager.singleton.isChallengeModeOpen && SurvivalBehavior.singleton.m_winType == "transport" && SurvivalBehavior.singleton.IsTransport)
                    {
                        TipsManager.Instance.showTips("Не больше 1", Vector4.zero, Vector2.zero, 3);
                        return;
                    }
                    UnityEngine.Vector2 pos = new UnityEngine.Vector2(0, -115);

                    if (prop == null)
                    {
                        prop = new ProgressBarProp()
                        {
                            OnTimeOut = func,
                            bgPos = pos,
                            progressPos = pos,
                            txtPos = pos
                        };
                    }

                    string txt = "Сбор…";
                    // The bar runs for CD seconds and then calls OnTimeOut. Its key, "DropItem"
                    // plus dropID, lets leaving range or dying stop it.
                    UIManager.GetPanel<PanelBattle>().PlayProgressBar("Battle", "battle_pb_bg", "Battle", "battle_pb_value", txt, info.CD, prop, "DropItem" + which.dropID, "");
                }
                return;
            }

            func?.Invoke();
        }
    }

    /// <summary>
    /// Manual pickup without a timer: sends the request for the current item, if any, then always
    /// clears it and hides the drop image.
    /// </summary>
    public void PickUpDropItem()
    {

        if (m_pickable_item != null)
        {
            GameDispatcher.Dispatch<DropItem>("dropsys_pre_pickup", m_pickable_item);
            NetLayer.Send(new tos_fight_pickup_drop_item() { uid = PickableItemId });
        }
        m_pickable_item = null;
        if (UIManager.IsOpen<PanelBattle>())
            UIManager.GetPanel<PanelBattle>().ShowDropGunImg(false, null, "");
    }


    /// <summary>
    /// Manual pickup that honours the config CD. With a positive CD the request is sent when the
    /// progress bar finishes, and m_pickable_item stays set until then so leaving range can cancel
    /// it; otherwise it is sent at once.
    /// </summary>
    public void PickUpDropItemNotWeapon()
    {
        System.Action func = () =>
        {
            GameDispatcher.Dispatch<DropItem>("dropsys_pre_pickup", m_pickable_item);
            NetLayer.Send(new tos_fight_pickup_drop_item() { uid = PickableItemId });
            m_pickable_item = null;
        };

        if (m_pickable_item != null)
        {
            if (m_pickable_item.dropItemConfigLine.CD > 0)
            {
                UnityEngine.Vector2 pos = new UnityEngine.Vector2(0, -115);

                if (prop == null)
                {
                    prop = new ProgressBarProp()
                    {
                        OnTimeOut = func,
                        bgPos = pos,
                        progressPos = pos,
                        txtPos = pos
                    };
                }

                string txt = "Сбор…";
                // reset_bullets drops get their own bar label.
                if (m_pickable_item.dropItemConfigLine.DropType == "reset_bullets")
                    txt = "Доп. Патрон";
                UIManager.GetPanel<PanelBattle>().PlayProgressBar("Battle", "battle_pb_bg", "Battle", "battle_pb_value", txt, m_pickable_item.dropItemConfigLine.CD, prop, "DropItem" + m_pickable_item.dropID, "");
            }
            else
            {
                GameDispatcher.Dispatch<DropItem>("dropsys_pre_pickup", m_pickable_item);
                NetLayer.Send(new tos_fight_pickup_drop_item() { uid = PickableItemId });
                m_pickable_item = null;

            }

        }
        if (UIManager.IsOpen<PanelBattle>())
            UIManager.GetPanel<PanelBattle>().ShowPickItem(false, null, null);
    }

    /// <summary>
    /// -1 when nothing is pickable.
    /// </summary>
    private int PickableItemId
    {
        get
        { 
            if (m_pickable_item == null)
                return -1;
            else
                return m_pickable_item.uID;
        }
    }

    public bool IsPickable
    {
        get
        {
            // IsDropItemMainWeapon is checked first, so m_pickable_item is non-null when isMoving
            // is read.
            return IsDropItemMainWeapon && !m_pickable_item.isMoving;
        }
    }

    public bool IsDropItemMainWeapon
    {
        get
        {
            if (m_pickable_item == null)
                return false;
            
            // The dropID is looked up as a weapon item; a drop with no weapon entry counts as not
            // a main weapon.
            var iwLine = ItemDataManager.GetItemWeapon(m_pickable_item.dropID);
            if (iwLine == null)
                return false;
            return iwLine.SubType == GameConst.WEAPON_SUBTYPE_WEAPON1;
        }
    }


    /// <summary>
    /// This check and IsBomb both return false for an id without a config line.
    /// </summary>
    public bool IsWeapon(int id)
    {
        var info = ConfigManager.GetConfig<ConfigDropItem>().GetLine(id);
        if (info == null)
            return false;
        return info.DropType == "weapon";
    }

    public bool IsBomb(int id)
    {
        var info = ConfigManager.GetConfig<ConfigDropItem>().GetLine(id);
        if (info == null)
            return false;
        return info.DropType == "bomb";
    }

    private void OnLeaveDropItemDistance(GameObject goEnter, DropItem which)
    {
        if (MainPlayer.singleton == null)
            return;
        // State is cleared only when the main player leaves the item that is currently pickable;
        // leaving any other item changes nothing.
        if (goEnter == MainPlayer.singleton.gameObject && m_pickable_item != null && m_pickable_item == which && UIManager.IsOpen<PanelBattle>())
        {
            UIManager.GetPanel<PanelBattle>().ShowPickUpHander(false, null);
            UIManager.GetPanel<PanelBattle>().StopProgressBar("DropItem" + m_pickable_item.dropID.ToString());
            UIManager.GetPanel<PanelBattle>().ShowDropGunImg(false, null, "");
            UIManager.GetPanel<PanelBattle>().ShowPickItem(false, null, null);
            m_pickable_item = null;

        }
    }

    protected void OnPlayerDie(BasePlayer killer, BasePlayer who, int iLastHitPart, int weapon)
    {
        // Only the main player's death cancels a pending pickup and its progress bar.
        if (who == MainPlayer.singleton)
        {
            if (UIManager.IsOpen<PanelBattle>() && m_pickable_item != null)
            {
                UIManager.GetPanel<PanelBattle>().ShowPickUpHander(false, null);
                UIManager.GetPanel<PanelBattle>().StopProgressBar("DropItem" + m_pickable_item.dropID.ToString());
                UIManager.GetPanel<PanelBattle>().ShowDropGunImg(false, null, "");
                m_pickable_item = null;
            }
        }
    }

    private bool canPickUp(GameObject goEnter, DropItem which)
    {
        // Game-tag rules come first. With the ghost tag, camp 2 may pick up only drop 1901; with
        // the treasure tag, a player holding treasure may pick up nothing.
        if (WorldManager.singleton.CheckGameTags("ghost") && MainPlayer.singleton != null && MainPlayer.singleton.Camp == 2 && which.dropID != 1901)
            return false;
        if (WorldManager.singleton.CheckGameTags("treasure") && null != MainPlayer.singleton && null != RobTreasureBehavior.singleton && RobTreasureBehavior.singleton.HasTreasure(MainPlayer.singleton.PlayerId))
            return false;

        // Otherwise the entrant must be the living main player with server data, in a camp the
        // item allows, and not a hero.
        if (MainPlayer.singleton != null
            && MainPlayer.singleton.serverData != null
            && MainPlayer.singleton.alive
            && goEnter == MainPlayer.singleton.gameObject
            && which.canPickup(MainPlayer.singleton.Camp)
            && !MainPlayer.singleton.isHero
            )
            return true;

        return false;
    }
    #endregion

    #region package function
    public DropItem GetDropItemByUID(int uId)
    {
        if (m_dicSceneDropItems.ContainsKey(uId))
        {
            DropItem kDrop = m_dicSceneDropItems[uId];

            // Expired items still in the dictionary before the next Update are reported as
            // missing.
            if (kDrop == null || kDrop.IsDeactive())
                return null;
            
            return kDrop;
        }
        return null;
    }

    /// <summary>
    /// Takes the most recent idle instance for this dropID, creating the per-id list if needed. A
    /// new DropItem is made, and recorded in m_listAllDropItems, only when that list is empty.
    /// </summary>
    private DropItem GetDropItem(int dropID)
    {
        List<DropItem> cacheList = null;

        m_dicCacheDropItems.TryGetValue(dropID, out cacheList);

        if (cacheList == null)
        {
            cacheList = new List<DropItem>();
            m_dicCacheDropItems.Add(dropID, cacheList);
        }

        DropItem kDropItem;

        int index = cacheList.Count - 1;
        if (index != -1)
        {
            kDropItem = cacheList[index];
            cacheList.RemoveAt(index);
        }
        else
        {
            kDropItem = new DropItem();
            m_listAllDropItems.Add(kDropItem);
        }

        return kDropItem;
    }

    /// <summary>
    /// Disables the trigger first, files the item under its dropID for reuse, then releases it;
    /// callers remove it from m_dicSceneDropItems.
    /// </summary>
    public void DeactiveItem(DropItem dropItem)
    {
        if (dropItem == null)
            return;

        dropItem.enabled = false;

        List<DropItem> cacheList = null;
        m_dicCacheDropItems.TryGetValue(dropItem.dropID, out cacheList);

        if (cacheList == null)
        {
            cacheList = new List<DropItem>();
            m_dicCacheDropItems.Add(dropItem.dropID, cacheList);
        }
        cacheList.Add(dropItem);
        dropItem.Release();
    }

    public void Update()
    {
        // A copy is enumerated because expired items are removed from m_dicSceneDropItems inside
        // the loop, which would break enumeration of the dictionary itself.
        listToRemove.Clear();
        foreach (var each in m_dicSceneDropItems.Values)
        {
            var item = each;
            listToRemove.Add(item);
        }

        for (int i = 0; i < listToRemove.Count; i++)
        {
            var each = listToRemove[i];
            each.Update();
            if (each.IsDeactive())
            {
                DeactiveItem(each);
                m_dicSceneDropItems.Remove(each.uID);
            }
        }
    }

    /// <summary>
    /// Handles the server's removal of a drop. An unknown uid is ignored, and listeners receive
    /// dropsys_del_drop before the item is pooled.
    /// </summary>
    internal void PickUpDropItem(toc_fight_del_drop_item proto)
    {
        int uID = proto.uid;
        if (!m_dicSceneDropItems.ContainsKey(uID))
        {
            return;
        }
        DropItem kDrop = m_dicSceneDropItems[uID];
        GameDispatcher.Dispatch<DropItem>("dropsys_del_drop", kDrop);
        DeactiveItem(kDrop);
        m_dicSceneDropItems.Remove(uID);
        // The pickup sound plays at the item's spawn position for every type except weapon and
        // bomb.
        if (kDrop.dropItemConfigLine.DropType != "weapon" && kDrop.dropItemConfigLine.DropType != "bomb")
        {
            AudioManager.PlayHitSound(kDrop.scene_pos, "getDropItem", 10f, 1f, null);
        }
        // If the removed item was the pickable one, the pickup state and drop image are cleared.
        if (uID == PickableItemId)
        {
            this.m_pickable_item = null;
            if (UIManager.IsOpen<PanelBattle>())
                UIManager.GetPanel<PanelBattle>().ShowDropGunImg(false, null, "");
        }

        // For drop 1901 with a non-zero from, the bomb drop point is cleared and the bomb holder
        // becomes from.
        if (kDrop.dropID == 1901 && proto.from != 0)
        {
            if (null != BurstBehavior.singleton)
            {
                BurstBehavior.singleton.bomb_drop_point = null;
            }

            Singleton<PlayerBattleModel>.Instance.bombHolder = proto.from;
            Logger.Log("PickUpDropItem bombHolder = " + proto.from);
        }
    }

    private void OnEnterBattleScene()
    {
        ReLoadDropItems();
    }

    private void OnExitBattleScene()
    {
        DestoryDropItems();
    }
    #endregion

    /// <summary>
    /// On battle scene load, retries prefab loads for items that arrived before the scene was
    /// ready.
    /// </summary>
    private void ReLoadDropItems()
    {
        foreach (var each in m_dicSceneDropItems.Values)
        {
            var kDrop = each;
            kDrop.ReloadRes();
        }
    }

    //保留从服务器获取的掉落物，并不删除资源。用于黑屏过程。
    public void ClearDropItems()
    {
        // Items go to the pool with their objects kept, so later Init calls reuse them.
        foreach (var each in m_dicSceneDropItems.Values)
        {
            var kDrop = each;
            DeactiveItem(kDrop);
        }
        m_dicSceneDropItems.Clear();
    }

    public void DestoryDropItems()
    {
        // Destroys every instance ever created, pooled ones included, then empties all three
        // collections.
        for (int i = 0; i < m_listAllDropItems.Count; ++i)
        {
            DropItem kDrop = m_listAllDropItems[i];
            kDrop.Destory();
        }
        m_listAllDropItems.Clear();
        m_dicCacheDropItems.Clear();
        m_dicSceneDropItems.Clear();
    }

    #region listen network event
    private static void Toc_fight_drop_list(toc_fight_drop_list dropList)
    {
        for (int i = 0; i < dropList.drop_list.Length; i++)
        {
            DropInfo kInfo = dropList.drop_list[i];
            // Server positions are raised by 0.05 on y before placing. Each drop from the list
            // passes its drop_time, while a single added drop passes 0.
            singleton.DropItems(kInfo.drop_id, kInfo.uid, new Vector3() { x = kInfo.pos[0], y = kInfo.pos[1] + 0.05f, z = kInfo.pos[2] }, kInfo.drop_time);
        }
    }

    private static void Toc_fight_add_drop_item(toc_fight_add_drop_item addDropItem)
    {
        singleton.DropItems(addDropItem.drop.drop_id, addDropItem.drop.uid, new Vector3() { x = addDropItem.drop.pos[0], y = addDropItem.drop.pos[1] + 0.05f, z = addDropItem.drop.pos[2] }, 0d);
    }

    private static void Toc_fight_del_drop_item(toc_fight_del_drop_item delDropItem)
    {
        singleton.PickUpDropItem(delDropItem);
        // After any server removal, the battle model's bag_selected flag is set to true.
        Singleton<PlayerBattleModel>.Instance.bag_selected = true;
    }
    #endregion
}
