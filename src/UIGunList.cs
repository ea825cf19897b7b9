/*
 * A battle HUD widget that shows the main player's ammo text and a DynamicStack list of switchable
 * weapons, or, in spectate mode, another player's weapon icon and name. Awake resolves child
 * objects, sets up the stack frames, subscribes to dispatcher events, and then pulls the current
 * weapon list and ammo straight from MainPlayer. OnPlayerGunListUpdate builds m_curWeaponList as a
 * filtered copy of the server weapon list, and both the stack selection and the indexes from
 * "ui_gun_selected" are positions in that filtered copy. Weapon changes are never applied here;
 * they are dispatched as "input_switch_weapon" with the weapon id as a string. OnDestroy removes
 * the dispatcher listeners.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIGunList : MonoBehaviour
{
    /// <summary>
    /// Minimum number of seconds, measured with Time.time, between switches started by clicking
    /// this widget.
    /// </summary>
    private static float SWITCH_GUN_INTERVAL = 0.5f;
    private Text _bullet_txt;
    private DynamicStack _item_list;
    private Image imgWeapon;
    private Image imgBg;
    /// <summary>
    /// Filtered copy of the server weapon list; it stays null until OnPlayerGunListUpdate succeeds,
    /// and OnPlayerSwitchGun ignores events while it is null.
    /// </summary>
    private List<int> m_curWeaponList = null;
    /// <summary>
    /// Time of the last switch started from this widget.
    /// </summary>
    private float m_fLastSwitchTime = 0; //是否能换枪

    public List<int> CurWeaponList
    {
        get { return m_curWeaponList; }
    }
    void Awake()
    {
        _bullet_txt =  transform.Find("bullet_txt").GetComponent<Text>();
        imgWeapon = transform.Find("Icon").GetComponent<Image>();
        imgBg = transform.GetComponent<Image>();
        // The DynamicStack is added at runtime to the "List" child; its frame size and its normal
        // and selected sprites are set here before any items are given to it.
        _item_list = transform.Find("List").gameObject.AddComponent<DynamicStack>();
        _item_list.SetFrameSize(270, 89f);
        _item_list.m_textureFrame = ResourceManager.LoadSprite("BattleNew", "change_weapon_bg1");
        _item_list.SetSelFrame = ResourceManager.LoadSprite("BattleNew", "change_weapon_bg2");
        // A CanvasGroup that does not block raycasts lets clicks on the ammo text pass through to
        // the click handler on the widget itself.
        _bullet_txt.gameObject.AddComponent<CanvasGroup>().blocksRaycasts = false;
        InitEvent();

        //是否观战
        if(!WorldManager.singleton.isViewBattleModel)
        {
            // Outside spectate mode the icon and background start hidden; OnOtherPlayerSwitchGun
            // turns them on when a spectated player switches.
            imgWeapon.enabled = false;
            imgBg.enabled = false;
        }

        // The list is built first so that the ammo values read below land on a widget whose
        // selection already matches the current weapon.
        OnPlayerGunListUpdate();

        //由于item_update消息中没有弹药的数据，现直接获取显示
        if (MainPlayer.singleton != null && MainPlayer.singleton.serverData != null && MainPlayer.singleton.curWeapon != null)
        {
            WeaponBase newWeapon = MainPlayer.singleton.curWeapon;
            this.OnPlayerAmmUpdate(newWeapon.ammoNumInClip, newWeapon.ammoNumLeft, newWeapon.advNum);

            if (MainPlayer.singleton.subWeapon != null)
            {
                WeaponBase newSecondaryWeapon = MainPlayer.singleton.subWeapon;
                this.OnPlayerAmmSubUpdate(newSecondaryWeapon.subAmmoNum);
            }
        }
    }

    private void InitEvent()
    {
        // Clicking anywhere on the widget asks for the next weapon through OnChangeWeapon.
        UGUIClickHandler.Get(gameObject).onPointerClick += delegate(GameObject target, PointerEventData eventData)
        {
            OnChangeWeapon(true);
        };

        GameDispatcher.AddEventListener<int, int, int>("mainplayer_ammoinfo_update", OnPlayerAmmUpdate);
        GameDispatcher.AddEventListener<int>("mainplayer_ammoinfo_sub_uiupdate", OnPlayerAmmSubUpdate);
        GameDispatcher.AddEventListener<bool>("mainplayer_switch_sub_weapon", ShowNextBullet);
        GameDispatcher.AddEventListener<string>("ui_update_gunlist", OnPlayerSwitchGun);
        GameDispatcher.AddEventListener<Sprite, string>("ui_update_gunlist2", OnOtherPlayerSwitchGun);
        GameDispatcher.AddEventListener("mainplayer_equipinfo_update", OnPlayerGunListUpdate);
        GameDispatcher.AddEventListener<bool>("ui_show_gunlist", ShowGunInfo);
        GameDispatcher.AddEventListener<string, int>("ui_gun_selected", this.OnSelectedChangeGun);
    }
    private void OnChangeWeapon(bool isRight)
    {
        // Spectators cannot switch, and an empty or null weapon list leaves nothing to switch to.
        if (WorldManager.singleton.isViewBattleModel)
            return;
        if (MainPlayer.singleton == null || MainPlayer.singleton.serverData.weaponList == null || MainPlayer.singleton.serverData.weaponList.Count == 0)
            return;
        // Throttle example: last switch at 10.0 s, click at 10.3 s gives 0.3 < 0.5 and is ignored;
        // a click at 10.6 s passes and becomes the new last switch time.
        if (Time.time - m_fLastSwitchTime < SWITCH_GUN_INTERVAL)
            return;
        m_fLastSwitchTime = Time.time;
        string id = MainPlayer.singleton.GetNextWeaponID();
        if (!string.IsNullOrEmpty(id))
            GameDispatcher.Dispatch<string>("input_switch_weapon", id);
    }

    /// <summary>
    /// Toggles the stack: it shows the stack when hidden, and hides it otherwise.
    /// </summary>
    void onUIGunListClick(GameObject target, PointerEventData eventData)
    {
        if (!_item_list.isStackShow)
        {
            _item_list.ShowStak(true);
            return;
        }
        _item_list.ShowStak(false);
    }
    public void ShowList(bool value)
    {
        ExtendFuncHelper.TrySetActive(_item_list.gameObject,value);
    }
    void OnSelectedChangeGun(string strUIEvent, int index)
    {
        // index is a position in the filtered m_curWeaponList, not the server list; for example,
        // server list [rifle, empty grenade, pistol] filters to [rifle, pistol], so index 1
        // switches to the pistol.
        GameDispatcher.Dispatch<string>("input_switch_weapon", m_curWeaponList[index].ToString()); 
    }
    public void OnDestroy()
    {
        GameDispatcher.RemoveEventListener<string, int>("ui_gun_selected", this.OnSelectedChangeGun);
        GameDispatcher.RemoveEventListener<int, int, int>("mainplayer_ammoinfo_update", this.OnPlayerAmmUpdate);
        GameDispatcher.RemoveEventListener<int>("mainplayer_ammoinfo_sub_uiupdate", this.OnPlayerAmmSubUpdate);
        GameDispatcher.RemoveEventListener<bool>("mainplayer_switch_sub_weapon", this.ShowNextBullet);
        GameDispatcher.RemoveEventListener<string>("ui_update_gunlist", this.OnPlayerSwitchGun);
        GameDispatcher.RemoveEventListener<Sprite, string>("ui_update_gunlist2", this.OnOtherPlayerSwitchGun);
        GameDispatcher.RemoveEventListener("mainplayer_equipinfo_update", this.OnPlayerGunListUpdate);
        GameDispatcher.RemoveEventListener<bool>("ui_show_gunlist", this.ShowGunInfo);
    }

    /// <summary>
    /// A clip count of -1 hides the ammo text; otherwise it shows clip and reserve, e.g. 12 and 48
    /// give "12 / 48". The icon and background are hidden on every call, so any main-player ammo
    /// update clears a spectate display.
    /// </summary>
    void OnPlayerAmmUpdate(int inClipNum, int leftNum, int advNum)
    {
        if(inClipNum>-1)
        {
            _bullet_txt.enabled = true;
            _bullet_txt.text = string.Format("{0} / {1}", inClipNum, leftNum);
        }
        else
        {
            _bullet_txt.enabled = false;
        }

        imgWeapon.enabled = false;
        imgBg.enabled = false;
    }

    void OnPlayerAmmSubUpdate(int leftNum)
    {
    }

    void OnOtherPlayerSwitchGun(Sprite sp, string gunName)
    {
        // Spectate display: the list is hidden, the ammo text carries the gun name, the background
        // is shown, and the icon appears only when a sprite is given, resized to its native size.
        ShowList(false);
        _bullet_txt.enabled = true;
        _bullet_txt.text = gunName;
        OnPlayerAmmSubUpdate(-1);
        imgBg.enabled = true;
        if (sp == null)
        {
            imgWeapon.enabled = false;
        }
        else
        {
            imgWeapon.enabled = true;
            ExtendFuncHelper.SetSprite(imgWeapon, sp);
            imgWeapon.SetNativeSize();
        }
    }

    /// <summary>
    /// Shows the list, then moves the stack selection to the row holding this weapon id; an id that
    /// was filtered out, such as a skill weapon or an empty grenade, leaves the selection
    /// unchanged.
    /// </summary>
    void OnPlayerSwitchGun(string strWeaponId)
    {
        if (m_curWeaponList == null || string.IsNullOrEmpty(strWeaponId))
        {
            return;
        }
        this.ShowList(true);

        ConfigItemLine line = ItemDataManager.GetItem(int.Parse(strWeaponId));
        if (line == null || !m_curWeaponList.Contains(line.ID))
        {
            return;
        }
        // The Contains check above guarantees a match, so this loop always finds the first row
        // with the id and returns.
        for (int i = 0; i < m_curWeaponList.Count; i++)
        {
            if (m_curWeaponList[i] == line.ID)
            {
                _item_list.selindex = i; 
                return;
            }
        }
    }
    /// <summary>
    /// With an empty weaponSubType this cycles throwables: a grenade with ammo is picked only when
    /// the current weapon is not a grenade, and later such grenades overwrite earlier picks. A
    /// flashbomb is picked only while nothing else has been picked, so a qualifying grenade is
    /// preferred. With a subtype given, the first weapon of that subtype is chosen. A weapon
    /// missing from config aborts the whole search.
    /// </summary>
    public void dealShortcutKeySelectWeapon(string weaponSubType = "")
    {
        if (MainPlayer.singleton == null || MainPlayer.singleton.serverData == null || MainPlayer.singleton.serverData.weaponList == null || MainPlayer.singleton.serverData.weaponList.Count == 0)
            return;
        // Unlike OnPlayerGunListUpdate, this searches the server list itself, not a filtered copy,
        // and leaves m_curWeaponList as shown.
        List<int> weaponList = MainPlayer.singleton.serverData.weaponList;
        
        // -1 means nothing was chosen, so no switch is dispatched.
        int gunIndex = -1;//选择同一把枪则什么都不做

        for (int i = 0; i < weaponList.Count; i++)
        {
            string strWeaponId = weaponList[i].ToString();
            ConfigItemLine line = ItemDataManager.GetItem(weaponList[i]);
            if (line == null)
            {
                Logger.Log("道具配置表上找不到武器：" + strWeaponId);
                return;
            }

            if (weaponSubType == "")
            {
                if (line.SubType == GameConst.WEAPON_SUBTYPE_GRENADE)
                {
                    LocalWeaponData weaponData = MainPlayer.singleton.localPlayerData.GetData(strWeaponId);
                    //先进行轮换手里，先找该类型和手里不同类型的  //判断该类型是否已无手雷
                    if ( weaponData != null && weaponData.curClipAmmoNum != 0)
                    {
                        //优先直接选择非投掷类型
                        ConfigItemLine curLine = ItemDataManager.GetItem(int.Parse(MainPlayer.singleton.curWeapon.weaponId));
                        // When a grenade is already in hand, grenades are skipped here, which
                        // leaves a flashbomb, if there is one, as the pick.
                        if (curLine.SubType != GameConst.WEAPON_SUBTYPE_GRENADE)
                        {
                            gunIndex = i;
                        }
                    }
                }
                else if (line.SubType == GameConst.WEAPON_SUBTYPE_FLASHBOMB)
                {
                    //先进行轮换手里，先找该类型和手里不同类型的
                    if (gunIndex == -1)
                    {
                        gunIndex = i;//此时默认选择闪光弹
                    }
                }
            }
            else //直接选择
            {
                if ( MainPlayer.singleton != null && MainPlayer.singleton.configData != null)
                {
                    WeaponBase newWeapon = MainPlayer.singleton.weaponMgr.TryGetWeapon(strWeaponId);
                    if (newWeapon != null)
                    {
                        //撬棍则排除炸弹人
                        if (MainPlayer.singleton.serverData.actor_type != 4 && newWeapon.isPaw)
                        {
                            // This break ends the whole search, not just this entry, so a matching
                            // subtype later in the list is never reached and nothing is
                            // dispatched.
                            break;
                        }
                    }
                }

                if (line.SubType == weaponSubType)
                {
                    gunIndex = i;
                    break;
                }
            }
        }

        if (gunIndex != -1)
        { 
                GameDispatcher.Dispatch<string>("input_switch_weapon", weaponList[gunIndex].ToString());
        }

    }
    /// <summary>
    /// Copies the server list, then drops grenades and flashbombs that have no local data or an
    /// empty clip, and drops skill weapons. After each RemoveAt, i-- makes the loop re-examine the
    /// element that shifted into slot i; e.g. [rifle, empty grenade, pistol] removes index 1, i
    /// returns to 0, and the next pass checks the pistol at index 1.
    /// </summary>
    void OnPlayerGunListUpdate()
    {
        if (MainPlayer.singleton == null || MainPlayer.singleton.serverData == null || MainPlayer.singleton.serverData.weaponList == null || MainPlayer.singleton.serverData.weaponList.Count == 0)
            return;
        m_curWeaponList = new List<int>(MainPlayer.singleton.serverData.weaponList);

        for (int i = 0; i < m_curWeaponList.Count; i++)
        {
            string strWeaponId = m_curWeaponList[i].ToString();
            ConfigItemLine line = ItemDataManager.GetItem(m_curWeaponList[i]);
            if (line.SubType == GameConst.WEAPON_SUBTYPE_GRENADE || line.SubType == GameConst.WEAPON_SUBTYPE_FLASHBOMB)
            {
                LocalWeaponData weaponData = MainPlayer.singleton.localPlayerData.GetData(strWeaponId);
                if (weaponData == null || weaponData.curClipAmmoNum == 0)
                {
                    m_curWeaponList.RemoveAt(i);
                    i--;
                }
            }
            if (line.SubType == GameConst.WEAPON_SUBTYPE_SKILLWEAPON)
            {
                m_curWeaponList.RemoveAt(i);
                i--;
            }
        }

        // The filtered list is handed to the stack, and the current server weapon is then
        // reselected by id through OnPlayerSwitchGun.
        _item_list.updateStackItemList = m_curWeaponList;
        if (MainPlayer.singleton != null && MainPlayer.singleton.serverData != null)
        {
            this.OnPlayerSwitchGun(MainPlayer.singleton.serverData.curWeapon.ToString());
        }
    }
    void ShowNextBullet(bool isShow)
    {
    }
    void ShowGunInfo(bool isShow)
    {
        // Hides or shows the whole widget in response to "ui_show_gunlist".
        ExtendFuncHelper.TrySetActive(gameObject, isShow);
    }
}
