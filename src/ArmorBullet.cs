/*
 * Drives a toggle that shows how much advanced ammo the main player's current weapon has and
 * switches MainPlayer.useAdvAmmo on or off. It listens for ammo-info and equipment events from
 * Start until OnDestroy. When the count is zero or below, it hides itself and turns advanced ammo
 * off. The enable property gates both event handlers and also shows or hides the object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ArmorBullet : MonoBehaviour
{
    private Text m_txtArmorNum;
    private Toggle m_toggleArmor;
    private bool m_isEnable;

    private void Awake()
    {
        m_txtArmorNum = transform.FindChild("Text").GetComponent<Text>();
        m_toggleArmor = gameObject.GetComponent<Toggle>();
    }

    private void Start()
    {
        // The ammo event passes the counts in clip, then remaining, then advanced; only the
        // advanced count is used here.
        GameDispatcher.AddEventListener<int, int, int>("mainplayer_ammoinfo_update", OnPlayerAmmUpdate);
        GameDispatcher.AddEventListener("ui_equip_update", OnArmorUpdate);

        UGUIClickHandler.Get(gameObject).onPointerClick += OnClickArmorBullet;
        if (MainPlayer.singleton != null && MainPlayer.singleton.serverData != null && MainPlayer.singleton.curWeapon != null)
        {
            WeaponBase weapon = MainPlayer.singleton.curWeapon;
            OnPlayerAmmUpdate(weapon.ammoNumInClip, weapon.ammoNumLeft, weapon.advNum);
        }
        else
        {
            // With no player, no server data or no weapon yet, the count is treated as zero, which
            // hides the object and clears useAdvAmmo.
            OnPlayerAmmUpdate(0, 0, 0);
        }
    }

    private void OnPlayerAmmUpdate(int inClipNum, int leftNum, int advNum)
    {
        // m_isEnable starts false, so every update is ignored until something sets enable to true,
        // including the first call from Start.
        if (!enable)
        {
            return;
        }

        // Negative counts display as "0". The click handlers read that "0" text to refuse
        // switching advanced ammo on.
        m_txtArmorNum.text = advNum >= 0 ? advNum.ToString() : "0";
        if (advNum <= 0)
        {
            m_toggleArmor.isOn = false;

            if (MainPlayer.singleton != null)
            {
                MainPlayer.singleton.useAdvAmmo = false;
            }
            gameObject.TrySetActive(false);
            
        }
        else
        {
            gameObject.TrySetActive(true);
            // The toggle mirrors the player's flag instead of keeping its own state.
            m_toggleArmor.isOn = MainPlayer.singleton != null && MainPlayer.singleton.useAdvAmmo;
        }
    }

    private void OnArmorUpdate()
    {
        if (!enable)
        {
            return;
        }

        if (m_toggleArmor != null)
        {
            m_toggleArmor.isOn = MainPlayer.singleton != null && MainPlayer.singleton.useAdvAmmo;
        }
    }

    private void OnDestroy()
    {
        GameDispatcher.RemoveEventListener<int, int, int>("mainplayer_ammoinfo_update", OnPlayerAmmUpdate);
        GameDispatcher.RemoveEventListener("ui_equip_update", OnArmorUpdate);
    }

    public void shortCutKeyClickArmorBullet()
    {
        // Keyboard path: does nothing while the display reads "0"; otherwise it flips the toggle
        // and then applies it the same way a pointer click does.
        if (m_txtArmorNum.text == "0")
        {
            return;
        }
        if (m_toggleArmor.isOn)
        {
            m_toggleArmor.isOn = false;
        }
        else
        {
            m_toggleArmor.isOn = true;
        }
        OnClickArmorBullet(null,null);
    }

    /// <summary>
    /// Copies the toggle's isOn into useAdvAmmo. When the display reads "0", the toggle is forced
    /// off and the player's flag is left as it was.
    /// </summary>
    void OnClickArmorBullet(GameObject target, PointerEventData eventData)
    {
        if(MainPlayer.singleton==null)
        {
            return;
        }
        if(m_txtArmorNum.text=="0")
        {
            m_toggleArmor.isOn = false;
            return;
        }
        if (m_toggleArmor.isOn)
        {
            MainPlayer.singleton.useAdvAmmo = true;
        }
        else
        {
            MainPlayer.singleton.useAdvAmmo = false;
        }
    }

    /// <summary>
    /// Setting this also activates or deactivates the object, so false both hides the control and
    /// stops its event handling.
    /// </summary>
    public bool enable
    {
        get { return m_isEnable; }
        set 
        {
            m_isEnable = value;
            gameObject.TrySetActive(value);
        }
    }

}
