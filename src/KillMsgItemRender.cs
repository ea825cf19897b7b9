/*
 * Fills one kill-feed row from a toc_fight_actor_die message. Awake caches the row's child widgets
 * by fixed transform paths, and OnSetData relies on those cached fields. OnSetData picks infect or
 * kill styling from the killer's camp and shows an optional infect, through-wall or headshot icon.
 * It then sets the multi-kill count and weapon images and writes colored killer and victim names.
 * Data of another type, or a victim id with no player, returns before anything in the row changes.
 */
using UnityEngine;
using UnityEngine.UI;

internal class KillMsgItemRender : ItemRender
{
    private UIImgNumText _kill_txt;
    private Image _kill_bg;
    private Image _kill_lbl;
    private Image _kill_icon;
    private Image _weapon_img;
    private Text _shooter_txt;
    private Text _dier_txt;
    private Image _sub_weapon_img;
    public override void Awake()
    {
        // The number text is created under the "kill" child and placed at (-60, -1), the same
        // offset that both setStyle calls in OnSetData pass again.
        _kill_txt = new UIImgNumText(transform.Find("kill"), "kill", "Battle", 0, -8, default(Vector2), 0);
        _kill_txt.transform.localPosition = new Vector3(-60, -1, 0);
        _kill_bg = transform.Find("kill/BG").GetComponent<Image>();
        _kill_lbl = transform.Find("kill/Label").GetComponent<Image>();
        _kill_icon = transform.Find("Icon").GetComponent<Image>();
        _weapon_img = transform.Find("gun/imgWeapon").GetComponent<Image>();
        _shooter_txt = transform.Find("leftname").GetComponent<Text>();
        _dier_txt = transform.Find("rightname").GetComponent<Text>();
        _sub_weapon_img = transform.Find("subgun").GetComponent<Image>();
    }

    protected override void OnSetData(object data)
    {
        toc_fight_actor_die dieData = data as toc_fight_actor_die;
        if (dieData == null)
        {
            return;
        }

        BasePlayer killer = WorldManager.singleton.GetPlayerById(dieData.killer);
        BasePlayer dier = WorldManager.singleton.GetPlayerById(dieData.actor_id);
        if (dier == null)
        {
            return;
        }

        string kill_icon_str = "";
        // A killer in camp 3 switches the row to infect sprites, and the icon is always infect, so
        // through-wall and headshot flags are ignored for that kill.
        if (killer != null && killer.Camp == 3)
        {
            _kill_txt.setStyle("infect", "Battle", 0, -8, new Vector2(-60, -1), 0);
            ExtendFuncHelper.SetSprite(_kill_bg, ResourceManager.LoadSprite("BattleNew", "infectBlood"), "");
            ExtendFuncHelper.SetSprite(_kill_lbl, ResourceManager.LoadSprite("Battle", "infect_txt"), "");
            kill_icon_str = "infect";
        }
        else
        {
            _kill_txt.setStyle("kill", "Battle", 0, -8, new Vector2(-60, -1), 0);
            ExtendFuncHelper.SetSprite(_kill_bg, ResourceManager.LoadSprite("BattleNew", "killBlood"), "");
            ExtendFuncHelper.SetSprite(_kill_lbl, ResourceManager.LoadSprite("Battle", "kill"), "");
            // Through-wall takes precedence over a headshot: a kill with across_wall set and part
            // 1 shows only the across_wall icon.
            if (dieData.across_wall)
            {
                kill_icon_str = "across_wall";
            }
            else if (dieData.part == 1)
            {
                kill_icon_str = "shothead";
            }
        }

        if (!string.IsNullOrEmpty(kill_icon_str))
        {
            ExtendFuncHelper.SetSprite(_kill_icon, ResourceManager.LoadSprite("Battle", kill_icon_str), "");
            ExtendFuncHelper.TrySetActive(_kill_icon.gameObject, true);
        }
        else
        {
            // Clearing the sprite and hiding the icon keeps a row that showed an icon before from
            // still showing it.
            ExtendFuncHelper.SetSprite(_kill_icon, null, "");
            ExtendFuncHelper.TrySetActive(_kill_icon.gameObject, false);
        }

        _kill_txt.value = dieData.multi_kill;

        ExtendFuncHelper.SetSprite(_weapon_img, ResourceManager.LoadWeaponIcon(dieData.weapon), "");
        // The sub-weapon image is hidden on every call and is shown only when the weapon config
        // has a SubWeapon, the attack type counts as a sub-weapon type, and that sub-weapon's
        // config has a KillIcon.
        _sub_weapon_img.enabled = false;
        ConfigItemWeaponLine cfg = ItemDataManager.GetItemWeapon(dieData.weapon);
        if (cfg != null && cfg.SubWeapon > 0 && WeaponAtkTypeUtil.IsSubWeaponType(dieData.atk_type))
        {
            // cfg is replaced by the sub-weapon config here, so the fallback name below uses the
            // sub-weapon's DispName when this branch ran and the main weapon's otherwise.
            cfg = ItemDataManager.GetItemWeapon(cfg.SubWeapon);
            if (cfg != null && !string.IsNullOrEmpty(cfg.KillIcon))
            {
                ExtendFuncHelper.SetSprite(_sub_weapon_img, ResourceManager.LoadSprite("Battle", cfg.KillIcon), "");
                _sub_weapon_img.enabled = true;
            }
        }
        string killerName = "";
        if (killer != null)
        {
            killerName = getSpyNameWithColor(killer);
        }
        else
        {
            // With no killer player found, the weapon's display name takes the killer's place, or
            // an empty string when no config was found.
            killerName = cfg != null ? cfg.DispName : "";
        }
        _shooter_txt.text = killerName;
        _dier_txt.text = dier != null ? getSpyNameWithColor(dier) : "???";
    }

    private string getSpyNameWithColor(BasePlayer player)
    {
        string nameHtml = "";
        // Players in camp 6 get their name wrapped in a purple color tag; all other players use
        // their own ColorName.
        if (player.Camp == 6)
        {
            nameHtml = string.Format("<color={0}>{1}</color>", ColorUtil.ColorToHex(ColorUtil.ColorEnum.Purple, true), player.PlayerName);
        }
        else
        {
            nameHtml = player.ColorName;
        }
        return nameHtml;
    }
}
