/*
 * A simpler gun HUD with left and right buttons, a main ammo text, a second text for sub-weapon
 * ammo, and a weapon icon. Button clicks are throttled and sent as "input_switch_weapon" with the
 * id returned by GetNextWeaponID(true, isRight). Dispatcher listeners are added in Start, and the
 * weapon list and ammo are then read from MainPlayer right away; if there is no current weapon,
 * the texts are reset to "0 / 0" and the sub text is hidden. m_curWeaponList is the server list
 * object itself with no filtering, and a weapon switch only changes the icon.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIGunListNew : MonoBehaviour
{
    private static float SWITCH_GUN_INTERVAL = 0.5f;
    private Text _bullet_txt;
    private Text _next_bullet_txt;
    private GameObject goLeftBtn;
    private GameObject goRightBtn;
    private Image imgWeapon;
    private List<int> m_curWeaponList = null;
    /// <summary>
    /// Compared against Time.realtimeSinceStartup, so the throttle runs on real time and is not
    /// affected by Time.timeScale.
    /// </summary>
    private float m_fLastSwitchTime = 0; //是否能换枪

    void Awake()
    {
        _bullet_txt =  transform.Find("bullet_txt").GetComponent<Text>();
        _next_bullet_txt = transform.Find("next_bullet_txt").GetComponent<Text>();
        goLeftBtn = transform.Find("Left").gameObject;
        goRightBtn = transform.Find("Right").gameObject;
        imgWeapon = transform.Find("Icon").GetComponent<Image>();
        _bullet_txt.gameObject.AddComponent<CanvasGroup>().blocksRaycasts = false;

        // The right and left buttons differ only in the direction flag passed on to
        // GetNextWeaponID.
        UGUIClickHandler.Get(goRightBtn).onPointerClick += delegate(GameObject target, PointerEventData eventData)
        {
            OnChangeWeapon(true);
        };

        UGUIClickHandler.Get(goLeftBtn).onPointerClick += delegate(GameObject target, PointerEventData eventData)
        {
            OnChangeWeapon(false);
        };
    }
    private void OnChangeWeapon(bool isRight)
    {
        if (WorldManager.singleton.isViewBattleModel)
            return;
        if (MainPlayer.singleton == null || MainPlayer.singleton.serverData.weaponList == null || MainPlayer.singleton.serverData.weaponList.Count == 0)
            return;
        /* 如果间隔时间小于规定时间就不能切换 */
        if (Time.realtimeSinceStartup - m_fLastSwitchTime < SWITCH_GUN_INTERVAL)
            return;
        m_fLastSwitchTime = Time.realtimeSinceStartup;
        string gunid = MainPlayer.singleton.GetNextWeaponID(true, isRight);
        if (!string.IsNullOrEmpty(gunid))
            GameDispatcher.Dispatch<string>("input_switch_weapon", gunid);
    }

	/// <summary>
	/// Events dispatched before Start are not heard, which is why the current list and ammo are
	/// read directly afterwards.
	/// </summary>
	void Start () {
        GameDispatcher.AddEventListener<int, int, int>("mainplayer_ammoinfo_update", OnPlayerAmmUpdate);
        GameDispatcher.AddEventListener<int>("mainplayer_ammoinfo_sub_uiupdate", OnPlayerAmmSubUpdate);
        GameDispatcher.AddEventListener<bool>("mainplayer_switch_sub_weapon", ShowNextBullet);
        GameDispatcher.AddEventListener<string>("ui_update_gunlist", OnPlayerSwitchGun);
        GameDispatcher.AddEventListener<Sprite, string>("ui_update_gunlist2", OnOtherPlayerSwitchGun);
        GameDispatcher.AddEventListener("mainplayer_equipinfo_update", OnPlayerGunListUpdate);
        OnPlayerGunListUpdate();

        //由于item_update消息中没有弹药的数据，现直接获取显示
        if (MainPlayer.singleton != null && MainPlayer.singleton.serverData != null && MainPlayer.singleton.curWeapon != null)
        {
            WeaponBase newWeapon = MainPlayer.singleton.curWeapon;
            this.OnPlayerAmmUpdate(newWeapon.ammoNumInClip,newWeapon.ammoNumLeft, newWeapon.advNum);

            if (MainPlayer.singleton.subWeapon != null)
            {
                WeaponBase newSecondaryWeapon = MainPlayer.singleton.subWeapon;
                this.OnPlayerAmmSubUpdate(newSecondaryWeapon.subAmmoNum);
            }
        }
        else
        {
            // With no current weapon, the main text shows "0 / 0" and the sub-ammo text is hidden.
            this.OnPlayerAmmUpdate(0, 0,0);
            //当前武器子弹数
            this.OnPlayerAmmSubUpdate(-1);
        }
    }

    public void OnDestroy()
    {
        GameDispatcher.RemoveEventListener<int, int, int>("mainplayer_ammoinfo_update", this.OnPlayerAmmUpdate);
        GameDispatcher.RemoveEventListener<int>("mainplayer_ammoinfo_sub_uiupdate", this.OnPlayerAmmSubUpdate);
        GameDispatcher.RemoveEventListener<bool>("mainplayer_switch_sub_weapon", this.ShowNextBullet);
        GameDispatcher.RemoveEventListener<string>("ui_update_gunlist", this.OnPlayerSwitchGun);
        GameDispatcher.RemoveEventListener<Sprite, string>("ui_update_gunlist2", this.OnOtherPlayerSwitchGun);
        GameDispatcher.RemoveEventListener("mainplayer_equipinfo_update", this.OnPlayerGunListUpdate);
    }

    void OnPlayerAmmUpdate(int inClipNum, int leftNum, int advNum)
    {
        if (inClipNum > -1)
        {
            _bullet_txt.enabled = true;
            _bullet_txt.text = string.Format("{0} / {1}", inClipNum, leftNum);
        }
        else
        {
            _bullet_txt.enabled = false;
        }
    }

    /// <summary>
    /// -1 hides the sub-ammo text; any other value is shown as a plain number, e.g. 3 shows "3".
    /// </summary>
    void OnPlayerAmmSubUpdate(int leftNum)
    {
        if (leftNum > -1)
        {
            _next_bullet_txt.enabled = true;
            _next_bullet_txt.text = leftNum.ToString();
        }
        else
        {
            _next_bullet_txt.enabled = false;
        }
    }

    /// <summary>
    /// Spectate display: the gun name replaces the ammo text, the sub text is hidden, and the icon
    /// is shown only when a sprite is given.
    /// </summary>
    void OnOtherPlayerSwitchGun(Sprite sp, string gunName)
    {
        _bullet_txt.enabled = true;
        _bullet_txt.text = gunName;
        OnPlayerAmmSubUpdate(-1);
        if (sp == null)
        {
            imgWeapon.enabled = false;
        }
        else
        {
            imgWeapon.enabled = true;
            ExtendFuncHelper.SetSprite(imgWeapon, sp);
        }
    }

    void OnPlayerSwitchGun(string strWeaponId)
    {
        if (m_curWeaponList == null || string.IsNullOrEmpty(strWeaponId))
        {
            return;
        }
        // int.Parse expects a numeric id string; ids not in the server list are ignored and leave
        // the icon unchanged.
        ConfigItemLine line = ItemDataManager.GetItem(int.Parse(strWeaponId));
        if (line == null || !m_curWeaponList.Contains(line.ID))
        {
            return;
        }
        ExtendFuncHelper.SetSprite(imgWeapon,ResourceManager.LoadWeaponIcon(line.ID));

    }
    void OnPlayerGunListUpdate()
    {
        if (MainPlayer.singleton == null || MainPlayer.singleton.serverData == null || MainPlayer.singleton.serverData.weaponList == null || MainPlayer.singleton.serverData.weaponList.Count == 0)
            return;
        // This assigns the server list object itself, so later changes made to that list are
        // visible here without another update.
        m_curWeaponList = MainPlayer.singleton.serverData.weaponList;
        if (MainPlayer.singleton != null && MainPlayer.singleton.serverData != null)
        {
            // The current weapon id comes from propWeapon(EActorProp.cur_weapon_id), not from
            // serverData.curWeapon as in UIGunList.
            this.OnPlayerSwitchGun(MainPlayer.singleton.serverData.propWeapon(EActorProp.cur_weapon_id));
        }
    }
    void ShowNextBullet(bool isShow)
    {
        // Driven by "mainplayer_switch_sub_weapon"; only the sub-ammo text visibility changes.
        _next_bullet_txt.enabled = isShow;
    }
}
