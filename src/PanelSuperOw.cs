/*
 * Lets the player pick one of six heroes before a countdown ends. Init reads hero ids from the
 * "superhero_list" config value, binds six SuperOwHeroItem slots and five SuperOwHeroSelectItem
 * teammate slots, and fixes the countdown deadline. OnShow fills the teammate slots with camp
 * player ids, requests teammates' picks and, on first show, preselects a random hero. Clicking a
 * hero refreshes the stats and the shared ModelDisplay model. Confirming, or the auto-confirm
 * timer firing, sends the choice and hides the panel. Toc_fight_camp_superheros places reported
 * picks into the teammate slots.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

class PanelSuperOw : BasePanel
{
    const int TEAM_COUNT = 5;
    /// <summary>
    /// Number of mid/hero_N slots; the config list needs at least this many ids, since Init reads
    /// m_heroIds for each slot.
    /// </summary>
    const int HERO_COUNT = 6;
    /// <summary>
    /// The left panel has this many skill slots, so a hero's SkillDesc must not hold more entries
    /// than this.
    /// </summary>
    const int HERO_SKILL_COUNT = 3;

    GameObject[] m_heroGos;
    SuperOwHeroItem m_selectedHero;
    SuperOwHeroSelectItem[] m_teamSelectedHeroes;
    SuperOwHeroItem[] m_heroItems;
    protected float m_beginTime = 0;
    /// <summary>
    /// Hero ids in config order. A slot's index in this array, plus one, is what gets sent to the
    /// server.
    /// </summary>
    int[] m_heroIds;
    /// <summary>
    /// Id of the pending auto-confirm timeout, or 0 when none is pending.
    /// </summary>
    int m_timerId;
    private int m_selectIndex;
    private int m_selectHeroId;
    private RawImage m_heroModelImg;
    private List<int> m_camps;

    private Text m_hp;
    private Image m_hpPic;
    private Image m_weapon;
    private Image[] m_skillImage;
    private Text[] m_skillDesc;
    private Text m_roleName;
    private Text m_weaponName;
    private Text m_weaponTypeName;
    private Text m_weaponDesc;

    /// <summary>
    /// Timestamp at which selection ends; OnShow sets the auto-confirm timer from it and Update
    /// counts down to it.
    /// </summary>
    int m_matchStartTime;
    Text m_recruitTime;
    Text m_recruitText;

    public PanelSuperOw()
    {
        SetPanelPrefabPath("UI/Battle/PanelSuperOw");
        AddPreLoadRes("UI/Battle/PanelSuperOw", EResType.UI);
        AddPreLoadRes("Atlas/SuperOW", EResType.Atlas);
        AddPreLoadRes("Atlas/Weapon", EResType.Atlas);
        AddPreLoadRes("Atlas/Battle", EResType.Atlas);
    }

    public override void Init()
    {
        m_hp = m_tran.Find("right/life/lifeval").GetComponent<Text>();
        m_hpPic = m_tran.Find("right/life/progress/Image").GetComponent<Image>();
        m_weapon = m_tran.Find("right/weapon/Image").GetComponent<Image>();
        m_skillImage = new Image[HERO_SKILL_COUNT];
        m_skillImage[0] = m_tran.Find("left/skill/skill_1").GetComponent<Image>();
        m_skillImage[1] = m_tran.Find("left/skill/skill_2").GetComponent<Image>();
        m_skillImage[2] = m_tran.Find("left/skill/skill_3").GetComponent<Image>();
        m_skillDesc = new Text[HERO_SKILL_COUNT];
        m_skillDesc[0] = m_tran.Find("left/skill/skill_1/Text").GetComponent<Text>();
        m_skillDesc[1] = m_tran.Find("left/skill/skill_2/Text").GetComponent<Text>();
        m_skillDesc[2] = m_tran.Find("left/skill/skill_3/Text").GetComponent<Text>();
        m_recruitTime = m_tran.Find("mid/recruit/Text").GetComponent<Text>();
        m_recruitText = m_tran.Find("mid/recruit").GetComponent<Text>();

        m_heroModelImg = m_tran.Find("model").GetComponent<RawImage>();
        m_roleName = m_tran.Find("left/name").GetComponent<Text>();
        m_weaponName = m_tran.Find("right/weapon/title").GetComponent<Text>();
        m_weaponDesc = m_tran.Find("right/weapon/weaponDesc").GetComponent<Text>();
        // Splits on ';' and parses each part; int.Parse throws on any empty or non-numeric part.
        string[] configString = ConfigMisc.GetValue("superhero_list").Split(';');
        m_heroIds = new int[configString.Length];
        for (int i = 0; i < configString.Length; i++)
        {
            m_heroIds[i] = int.Parse(configString[i]);
        }
        m_heroGos = new GameObject[HERO_COUNT];
        m_heroItems = new SuperOwHeroItem[HERO_COUNT];
        for (int i = 0; i < HERO_COUNT; i++)
        {
            // Slot objects must be named hero_0 to hero_5, because ClickHero reads the index back
            // from the last character of the name.
            m_heroGos[i] = m_tran.Find("mid/hero_" + i).gameObject;
            m_heroItems[i] = new SuperOwHeroItem();
            m_heroItems[i].Set(m_heroGos[i], m_heroIds[i]);
        }
        m_teamSelectedHeroes = new SuperOwHeroSelectItem[TEAM_COUNT];
        for (int i = 0; i < TEAM_COUNT; i++)
        {
            m_teamSelectedHeroes[i] = new SuperOwHeroSelectItem();
            m_teamSelectedHeroes[i].SetGo(m_tran.Find("mid/team/Toggle" + i).gameObject);
        }
        var gameRuleCfg = ConfigManager.GetConfig<ConfigGameRule>().GetLine(WorldManager.singleton.gameRule);
        // When battle_state.state is 2, the deadline is the current timestamp plus 10; otherwise
        // it is the world's game start time.
        m_matchStartTime = Singleton<PlayerBattleModel>.Instance.battle_state.state == 2?TimeUtil.GetNowTimeStamp() + 10:WorldManager.singleton.gameStartTime;

    }
    public override void InitEvent()
    {
        for (int i = 0; i < HERO_COUNT; i++)
        {
            UGUIClickHandler.Get(m_heroGos[i]).onPointerClick += ClickHero;
        }

        UGUIClickHandler.Get(m_tran.Find("mid/confirm")).onPointerClick += OnClickConfirm;
    }

    public int GetHeroId(int index)
    {
        // Out-of-range indices give 0, which SuperOwHeroSelectItem.SetHero treats as no hero and
        // hides the icon.
        if (index >= 0 && index < m_heroIds.Length)
            return m_heroIds[index];
        return 0;
    }

    void OnClickConfirm(GameObject target, UnityEngine.EventSystems.PointerEventData eventData)
    {
        // The server index is one-based; Toc_fight_camp_superheros subtracts one to get back to a
        // slot index. The timeout calls this with null arguments, which it does not use.
        NetLayer.Send(new tos_fight_select_role() { index = m_selectIndex + 1 });
        HidePanel();
    }

    void ClickHero(GameObject target, UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (m_selectedHero != null)
        {
            // Clicking the hero that is already selected returns early, so the details and model
            // are not rebuilt.
            if (m_selectedHero.GameObject == target)
            {
                return;
            }
            m_selectedHero.SetState(false);
        }
        // The last character of the object name becomes the slot index, e.g. "hero_4" gives 4.
        m_selectIndex = int.Parse(target.name.Substring(target.name.Length - 1));
        m_selectHeroId = m_heroIds[m_selectIndex];
        m_selectedHero = m_heroItems[m_selectIndex];
        m_selectedHero.SetState(true);
        ShowHero();
    }

    private void ShowHero()
    {
        UpdateRoleDetail();
        UpdateRoleModel();
    }

    private void UpdateRoleDetail()
    {
        if (m_selectedHero != null)
        {
            m_hp.text = m_selectedHero.MaxHp.ToString();
            // The bar reads full at 500 hp; for example, 350 hp fills 0.7.
            m_hpPic.fillAmount = m_selectedHero.MaxHp / 500f;
            m_weapon.SetSprite(ResourceManager.LoadWeaponIcon(m_selectedHero.WeaponId));
            m_weaponName.text = m_selectedHero.ConfigWeapon.DispName;
            m_weaponDesc.text = m_selectedHero.ConfigWeapon.Desc;
            m_roleName.text = m_selectedHero.ConfigRole.DispName;
            int i = 0;
            // Fills one slot per parsed skill, then the second loop hides and clears the remaining
            // slots, continuing from the same i.
            for (; i < m_selectedHero.SkillDesc.Length; i++)
            {
                m_skillImage[i].gameObject.TrySetActive(true);
                m_skillImage[i].SetSprite(ResourceManager.LoadSprite("Battle", m_selectedHero.SkillImage[i]));
                m_skillDesc[i].text = m_selectedHero.SkillDesc[i];
            }
            for (; i < HERO_SKILL_COUNT; i++)
            {
                m_skillImage[i].gameObject.TrySetActive(false);
                m_skillDesc[i].text = string.Empty;
            }
        }
    }

    private void UpdateRoleModel()
    {
        ModelDisplay.Visible = true;
        ModelDisplay.Active = true;
        ModelDisplay.SetCameraPosArr(new Vector3[] { new Vector3(999.24f, 1.53f, 9.5f), new Vector3(999.24f, 1.53f, 9.5f) });
        ModelDisplay.ConfigRole = m_selectedHero.ConfigRole;
        ModelDisplay.ConfigWeapon = m_selectedHero.ConfigWeapon;
        ConfigItemDecorationLine[] newDecoration = new ConfigItemDecorationLine[5];
        ModelDisplay.ConfigDecoration = newDecoration;
        ModelDisplay.UpdateModel();
        // Makes the image opaque again; OnShow sets alpha to zero so nothing shows until a model
        // is rendered.
        m_heroModelImg.color = new Color(1, 1, 1, 1);
        m_heroModelImg.texture = ModelDisplay.RenderTexture;
    }

    public override void OnShow()
    {
        // On desktop and in the editor the cursor is unlocked so heroes can be clicked; OnHide
        // locks it again under the same condition.
        if (!Driver.isMobilePlatform || Application.isEditor)
            PanelBattleCursorManager.lockCursor(false);
        m_heroModelImg.color = new Color(0, 0, 0, 0);
        // Seeded from the current timestamp; used only to pick the random default hero below.
        System.Random seed = new System.Random(TimeUtil.GetNowTimeStamp());

        m_camps = WorldManager.singleton.GetCampTeams(MainPlayer.singleton.Camp,PlayerType.CampAll);

        int playerCount = m_camps.Count;
        for (int i = 0; i < TEAM_COUNT; i++)
        {
            // Slots beyond the camp's player count get 0, which SetPlayerId shows as an empty
            // name.
            m_teamSelectedHeroes[i].SetPlayerId(i >= playerCount ? 0 : m_camps[i]);
        }
        // Asks for teammates' current picks; the toc_fight_camp_superheros reply is applied in
        // Toc_fight_camp_superheros.
        NetLayer.Send(new tos_fight_camp_superheros() { });
        // On first show a random slot from 0 to 5 is selected, and if the deadline is still ahead
        // a timer confirms that choice when it expires. On later shows the earlier selection is
        // redisplayed instead.
        if (m_selectedHero == null)
        {
            ClickHero(m_heroGos[seed.Next(0, HERO_COUNT)], null);
            if (m_matchStartTime > TimeUtil.GetNowTimeStamp())
            {
                m_recruitText.gameObject.TrySetActive(true);
                m_timerId = TimerManager.SetTimeOut(m_matchStartTime - TimeUtil.GetNowTimeStamp(), () => { OnClickConfirm(null, null); });
            }
        }
        else
        {
            ShowHero();
            if (m_matchStartTime  < TimeUtil.GetNowTimeStamp())
            {
                m_recruitText.gameObject.TrySetActive(false);
                
            }
        }

    }

    public override void OnHide()
    {
        ModelDisplay.Active = false;
        if (!Driver.isMobilePlatform || Application.isEditor)
            PanelBattleCursorManager.lockCursor(true);
        // Cancels a pending auto-confirm so it cannot fire after the panel is hidden, then marks
        // that no timer is pending.
        if (m_timerId != 0)
        {
            TimerManager.RemoveTimeOut(m_timerId);
            m_timerId = 0;
        }
    }

    public override void OnBack()
    {

    }

    public override void OnDestroy()
    {
        // Drops the role, weapon and decoration references that UpdateRoleModel placed on the
        // shared ModelDisplay.
        ModelDisplay.ConfigRole = null;
        ModelDisplay.ConfigWeapon = null;
        ModelDisplay.ConfigDecoration = null;
    }

	public override void Update ()
    {
        // Shows the time left each frame. Once the deadline passes, the countdown text is cleared
        // and the recruit label is hidden.
        if (m_matchStartTime > TimeUtil.GetNowTimeStamp())
        {
            m_recruitTime.text = (m_matchStartTime - TimeUtil.GetNowTimeStamp()).ToString();
        }
        else
        {
            m_recruitTime.text = "";
            m_recruitText.gameObject.TrySetActive(false);
        }
    }

    void Toc_fight_camp_superheros(toc_fight_camp_superheros proto)
    {
        var array = proto.list;
        // Matches each reported pick to the teammate slot with the same player id. Picks from
        // players who are not in a slot are ignored, and the one-based index is converted back to
        // a slot index.
        for (int i = 0; i < array.Length; i++)
        {
            for (int j = 0; j < TEAM_COUNT; j++)
            {
                if (m_teamSelectedHeroes[j].PlayerId == array[i].actor)
                {
                    m_teamSelectedHeroes[j].SetHero(array[i].index - 1);
                    break;
                }
            }
        }
    }
}

/// <summary>
/// Binds one hero slot's UI and derives its weapon, max hp and skill icons and texts from the role
/// config for the given hero id.
/// </summary>
public class SuperOwHeroItem
{
    private ConfigItemRoleLine m_configRole;
    private ConfigItemWeaponLine m_configWeapon;
    private GameObject m_go;
    private Image m_foreImage;
    private Text m_heroName;
    private Image m_heroIcon;
    public int WeaponId;
    public string[] SkillImage;
    public string[] SkillDesc;
    public int MaxHp;

    public GameObject GameObject
    {
        get
        {
            return m_go;
        }
    }

    public ConfigItemRoleLine ConfigRole
    {
        get
        {
            return m_configRole;
        }
    }

    public ConfigItemWeaponLine ConfigWeapon
    {
        get
        {
            return m_configWeapon;
        }
    }

    public void Set(GameObject go, int heroId)
    {
        m_go = go;
        Transform tran = go.transform;
        m_foreImage = tran.Find("Toggle/Background/Checkmark").GetComponent<Image>();
        m_heroName = tran.Find("name").GetComponent<Text>();
        m_heroIcon = tran.Find("Toggle/Background").GetComponent<Image>();

        // When the id has no role line, all the data fields stay unset and the slot's icon and
        // name are left unchanged.
        m_configRole = (ConfigItemRoleLine)ItemDataManager.GetItem(heroId);
        if (m_configRole != null)
        {
            // The role's first weapon is the hero's weapon, and MaxHp adds that weapon's bag-prop
            // MaxHP to the role's own value.
            WeaponId = m_configRole.Weapon[0];
            m_configWeapon = ItemDataManager.GetItemWeapon(WeaponId);
            var config = ConfigManager.GetConfig<ConfigWeaponSacredBagProp>().GetLine(WeaponId);
            MaxHp = m_configRole.MaxHP + config.MaxHP;
            // Each ';' entry is either icon#description, e.g. "fire#Burns", or plain text. Plain
            // text gets the icon name "0".
            string[] desArr = m_configRole.SkillIntro.Split(new string[] { ";" }, System.StringSplitOptions.RemoveEmptyEntries);
            SkillImage = new string[desArr.Length];
            SkillDesc = new string[desArr.Length];
            for (int i = 0; i < desArr.Length; i++)
            {
                if (desArr[i].Contains("#"))
                {
                    string[] desc = desArr[i].Split(new string[] { "#" }, System.StringSplitOptions.RemoveEmptyEntries);
                    SkillImage[i] = desc[0];
                    SkillDesc[i] = desc[1];
                }
                else
                {
                    SkillImage[i] = "0";
                    SkillDesc[i] = desArr[i];
                }
            }
            m_heroIcon.SetSprite(ResourceManager.LoadSprite("SuperOW", heroId.ToString()));
            m_heroName.gameObject.TrySetActive(false);
        }
    }

    /// <summary>
    /// Shows or hides the selection checkmark; ClickHero clears the old slot before setting the new
    /// one.
    /// </summary>
    public void SetState(bool state)
    {
        if (state)
        {
            m_foreImage.gameObject.TrySetActive(true);
        }
        else
        {
            m_foreImage.gameObject.TrySetActive(false);
        }
    }
}

/// <summary>
/// One teammate slot in the team list; it shows the player's name and, once a pick is reported, the
/// icon of their hero.
/// </summary>
public class SuperOwHeroSelectItem
{
    private GameObject m_go;
    private Image m_heroImage;
    private Text m_heroName;
    private int m_playerId;
    private string m_playerName;

    public int PlayerId
    {
        get
        {
            return m_playerId;
        }
    }

    public void SetGo(GameObject go)
    {
        m_go = go;
        m_heroImage = go.transform.Find("Background").GetComponent<Image>();
        m_heroName = go.transform.Find("Label").GetComponent<Text>();
    }

    /// <summary>
    /// A non-zero id is stored and the player's name is shown; 0 only clears the label and leaves
    /// m_playerId unchanged. The hero icon is hidden either way until SetHero runs.
    /// </summary>
    public void SetPlayerId(int playerId)
    {
        if (playerId != 0)
        {
            m_playerId = playerId;
            m_playerName = WorldManager.singleton.GetPlayerById(playerId).PlayerName;
            m_heroName.text = m_playerName;
        }
        else
        {
            m_heroName.text = string.Empty;
        }
        m_heroImage.gameObject.TrySetActive(false);
    }

    public void SetHero(int heroIndex)
    {
        // Looks up the id through the PanelSuperOw instance from UIManager, so that panel must
        // exist when a pick arrives.
        int heroId = UIManager.GetPanel<PanelSuperOw>().GetHeroId(heroIndex);
        if (heroId > 0)
        {
            m_heroImage.SetSprite(ResourceManager.LoadSprite("SuperOW", heroId.ToString()));
            m_heroImage.gameObject.TrySetActive(true);
        }
        else
        {
            m_heroImage.gameObject.TrySetActive(false);
        }
    }
}
