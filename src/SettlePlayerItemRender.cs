/*
 * Fills one row of the post-match settlement list for one player from an SDSettlePlayer. Awake
 * looks up the child widgets once and treats the kill, death, score, weapon, career and title icon
 * children as optional, so one class serves several row layouts; it also caches the game rule of
 * RoomModel.LastRoomInfo. OnSetData first resets every widget to an empty state. For non-null data
 * it then picks texts and sprites by PanelSettle.scene_type, the cached rule and the channel of
 * the last room. The add-friend and report click handlers read the _data stored by the latest
 * OnSetData call.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.EventSystems;

public class SettlePlayerItemRender : ItemRender
{
    public static int MaxAdd;
    public static int MaxSub;

    public SDSettlePlayer _data;

    private Image _bg_vipImg;
    private Image _avatar_img;
    private Image _lvl_img;
    private Text _name_txt;
    private Text _kill_txt;
    private Text _death_txt;
    private Text _score_txt;
    private Image _mvp_img;
    private Image _ace_img;
    private Image _headVip;
    private Image m_titleImg;

    private Button _addfriend_btn;
    private Button _report_btn;
    private UIEffect _headEffect;
    private DataGrid m_itemList;
    private DataGrid m_titles;

    //环境变量
    private ConfigGameRuleLine ruleCfg;
    
    public override void Awake()
    {
        // The rule line is read only here, so every later OnSetData call uses the rule of the room
        // that was last when the row was created; the spy checks below also accept a null rule.
        ruleCfg = ConfigManager.GetConfig<ConfigGameRule>().GetLine(RoomModel.LastRoomInfo.rule);
        Transform child = null;
        _avatar_img = transform.Find("avatar_img").GetComponent<Image>();
        _headVip = transform.Find("headVip").GetComponent<Image>();
        _bg_vipImg = transform.GetComponent<Image>();
        _lvl_img = transform.Find("lvl_img").GetComponent<Image>();
        _name_txt = transform.Find("name_txt").GetComponent<Text>();

        child = transform.Find("kill_txt");
        if (child != null) {
            _kill_txt = child.GetComponent<Text>();
        }

        child = transform.Find("death_txt");
        if (child != null)
        {
            _death_txt = child.GetComponent<Text>();
        }

        child = transform.Find("score_txt");
        if (child != null) {
            _score_txt = child.GetComponent<Text>();
        }

        _addfriend_btn = transform.Find("addfriend_btn").GetComponent<Button>();
        _report_btn = transform.Find("report_btn").GetComponent<Button>();

        // The item child is a template that stays hidden; its parent gets a DataGrid that clones
        // it as a RewarditemRender for each entry of the player's item list.
        child = transform.Find("weapon/content/item");
        if (child != null)
        {
            ExtendFuncHelper.TrySetActive(child.gameObject, false);
            m_itemList = child.transform.parent.gameObject.AddComponent<DataGrid>();
            m_itemList.SetItemRender(child.gameObject, typeof(RewarditemRender));
        }

        // The titles grid starts with an empty array, so nothing shows until OnSetData supplies
        // titles.
        child = transform.Find("career/content");
        if (child != null)
        {
            m_titles = transform.Find("career/content").gameObject.AddComponent<DataGrid>();
            m_titles.SetItemRender(transform.Find("career/content/careerIcon").gameObject, typeof(TitleIcon));
            m_titles.Data = new object[0];
        }

        m_titleImg = transform.Find("titleIcon") == null ? null : transform.Find("titleIcon").GetComponent<Image>();
        if (m_titleImg != null)
            m_titleImg.enabled = false;

        UGUIClickHandler.Get(_addfriend_btn.gameObject).onPointerClick += onAddFriendBtnClick;
        UGUIClickHandler.Get(_report_btn.gameObject).onPointerClick += onReportBtnClick;
    }

    /// <summary>
    /// 举报按钮接口
    /// </summary>
    /// <param name="target"></param>
    /// <param name="eventData"></param>
    private void onReportBtnClick(GameObject target, PointerEventData eventData)
    {
        UIManager.PopPanel<PanelReport>(new object[] { _data.name, _data.uid }, true, null, LayerType.POP);
    }

    /// <summary>
    /// 添加好友
    /// </summary>
    /// <param name="target"></param>
    /// <param name="eventData"></param>
    private void onAddFriendBtnClick(GameObject target, PointerEventData eventData)
    {
        // A uid of 0 only shows the tip and sends nothing; positive uids go to
        // PlayerFriendData.AddFriend, and negative ones do nothing.
        if (_data.uid==0)
        {
            TipsManager.Instance.showTips("Запрос дружбы отправлен");
            return;
        }

        if (_data != null && _data.uid > 0)
        {
            PlayerFriendData.AddFriend(_data.uid);
        }
    }

    protected override void OnSetData(object data)
    {
        _data = data as SDSettlePlayer;

        if (_data != null && ruleCfg != null && ruleCfg.GameType == "spy")
        {
            Logger.Log("__________name = " + _data.name + "________" + _data.camp);
        }
        // Widgets are toggled on whether data exists, so a row given null shows blank instead of
        // keeping the previous player's values.
        _avatar_img.enabled = !(_data == null);
        _lvl_img.enabled = !(_data == null);
        _name_txt.enabled = !(_data == null);
        _kill_txt.enabled = !(_data == null);
        if (m_titleImg != null)
            m_titleImg.enabled = !(_data == null);
        if (m_titles != null)
            ExtendFuncHelper.TrySetActive(m_titles.gameObject, !(_data == null));

        if (_headVip != null)
            ExtendFuncHelper.TrySetActive(_headVip.gameObject, !(_data == null));

        // The background goes back to the default sprite before the member type is checked below,
        // so a reused row does not keep another player's VIP background.
        if (_bg_vipImg != null)
                ExtendFuncHelper.SetSprite(_bg_vipImg, ResourceManager.LoadSprite("Common", "list_bg1"));


        if (_death_txt != null)
            _death_txt.enabled = !(_data == null);
        if (_score_txt != null)
            _score_txt.enabled = !(_data == null);
        // Both buttons and the item list start hidden and come back only through the checks
        // further down.
        ExtendFuncHelper.TrySetActive(_addfriend_btn.gameObject, false);
        ExtendFuncHelper.TrySetActive(_report_btn.gameObject, false);
        if (m_itemList != null)
            ExtendFuncHelper.TrySetActive(m_itemList.gameObject, false);

        if (_data == null)
            return; 

        bool self = (_data.uid == PlayerSystem.roleId);

        ExtendFuncHelper.SetSprite(_avatar_img, ResourceManager.LoadRoleIcon(_data.icon, _data.camp));
        _avatar_img.SetNativeSize();

        // For the local player the current role level is shown instead of the level carried in the
        // settlement data.
        int level = (self ? PlayerSystem.roleData.level : _data.level);

        ExtendFuncHelper.SetSprite(_lvl_img, ResourceManager.LoadArmyIcon(level));
        _lvl_img.SetNativeSize();

        
        // The name is green for the local player, orange for camp 1 and blue for any other camp;
        // the same colour wraps the kill, death and score texts.
        string color = (self ? "#86fd83" : (_data.camp == 1 ? "#ff9900" : "#43d8f7"));
        _name_txt.text = string.Format("<color='{0}'>{1}</color>", color, PlayerSystem.GetAreaFull(_data.area) + PlayerSystem.GetRoleNameFull(_data.name, _data.uid));

        // In world boss scenes the kill column shows score. Layouts without a score column show
        // score in boss4newer scenes and otherwise kill/death, where challenge mode turns score
        // into kills by dividing by 100 (score 2350 shows 23). Layouts with a score column show
        // kill/death under spy rules and kills alone otherwise.
        int kill = 0;
        if (PanelSettle.scene_type == "worldboss")
        {
            _kill_txt.text = _data.score.ToString();
        }
        else if (_score_txt == null)
        {
            if (PanelSettle.scene_type == "boss4newer")
            {
                _kill_txt.text = _data.score.ToString();
            }
            else
            {
                kill = 0;
                kill = WorldManager.singleton.isChallengeModeOpen ? (_data.score / 100) : _data.kill;

                _kill_txt.text = string.Format("{0}/{1}", kill, _data.death);
            }
        }
        else
        {
            if (ruleCfg != null && ruleCfg.GameType == "spy")
            {
                _kill_txt.text = string.Format("<color='{0}'>{1}</color>", color, _data.kill + "/" + _data.death);
            }
            else
            {
                _kill_txt.text = string.Format("<color='{0}'>{1}</color>", color, _data.kill);
            }
            
        }
        if (_death_txt != null) {
            // Under spy rules the death column shows spy wins over spy rounds instead of deaths.
            if (ruleCfg != null && ruleCfg.GameType == "spy")
            {
                _death_txt.text = string.Format("<color='{0}'>{1}</color>", color, _data.spy_win + "/" + _data.spy_cnt);
            }
            else
            {
                _death_txt.text = string.Format("<color='{0}'>{1}</color>", color, _data.death);
            }
            
        }


        if (PanelSettle.scene_type == "match")
        {
            // The rank change is shown only for a normally finished match in which the player was
            // present for at least a fifth of the match time and at least 58.8 seconds. For a 300
            // second match, 70 seconds passes (70 × 5 = 350 ≥ 300) and 50 seconds does not.
            if (_score_txt != null && !PanelSettle.abnormal_finish && _data.game_time * 5 >= PanelSettle.game_time && _data.game_time >= (60 - 1.2f))
            {
                int add = _data.rank_score;
                // Shows the new honor, then the change in brackets. With honor 1000 and rank_score
                // 15 it reads 1015(+15) in green; with -12 it reads 988(-12) in red. A zero change
                // gets no plus sign and is red.
                _score_txt.text = string.Format("<color='{0}'>{1}</color><color='{3}'>({2})</color>", color, _data.honor + add, (add > 0 ? "+" : "") + add, add > 0 ? "#34e87c" : "#ff0000");
            }
            else if (_score_txt != null)
            {
                _score_txt.text = string.Format("<color='{0}'>{1}</color>", color, _data.honor);
            }
        }
        else if (PanelSettle.scene_type == "survival" || PanelSettle.scene_type == "worldboss")
        {
            // In survival and world boss scenes the score column counts rescues plus revives.
            if (_score_txt != null)
                _score_txt.text = string.Format("<color='{0}'>{1}</color>", color, _data.rescue_times + _data.revive_times);
        }
        else if (_score_txt != null)
        {
            _score_txt.text = string.Format("<color='{0}'>{1}</color>", color, _data.score);
        }

        //添加和举报好友按钮的逻辑
        if (RoomModel.LastRoomInfo!=null)
        {
            var channelConfig = ConfigManager.GetConfig<ConfigChannel>().GetLine(RoomModel.LastRoomInfo.channel);

            // Add friend is offered only for other players who are not yet friends; in custom and
            // stage channels a uid of 0 also hides it.
            if (channelConfig.Type != ChannelTypeEnum.custom && channelConfig.Type != ChannelTypeEnum.stage)
            {
                ExtendFuncHelper.TrySetActive(_addfriend_btn.gameObject, _data.uid != PlayerSystem.roleId && (!PlayerFriendData.singleton.isFriend(_data.uid)));
            }
            else {
                ExtendFuncHelper.TrySetActive(_addfriend_btn.gameObject, _data.uid != 0 && _data.uid != PlayerSystem.roleId && (!PlayerFriendData.singleton.isFriend(_data.uid)));
            }
        }
        

        if (PanelSettle.scene_type != "survival" || PanelSettle.scene_type != "worldboss")
        {
            ExtendFuncHelper.TrySetActive(_report_btn.gameObject, !(_data.uid == PlayerSystem.roleId));
        }

        // This check runs after the one above and turns the report button off again, so it stays
        // hidden in survival and world boss scenes. Elsewhere it shows for every player except the
        // local one.
        if (PanelSettle.scene_type == "survival" || PanelSettle.scene_type == "worldboss")
        {
            ExtendFuncHelper.TrySetActive(_report_btn.gameObject, false);
        }

        if (_bg_vipImg != null)
        {
            // The two member types get fixed VIP backgrounds. For any other type the background
            // comes from the player's honor title, but only when the player's level reaches the
            // minimum level of channel 3.
            if (_data.mType == MemberManager.MEMBER_TYPE.MEMBER_NORMAL)
            {
                ExtendFuncHelper.SetSprite(_bg_vipImg, ResourceManager.LoadSprite("Settle", "bg_vip"));
            }
            
            else if (_data.mType == MemberManager.MEMBER_TYPE.MEMBER_HIGH)
            {
                ExtendFuncHelper.SetSprite(_bg_vipImg, ResourceManager.LoadSprite("Settle", "bg_vip_super"));
            }
            else
            {
                var channelConfig = ConfigManager.GetConfig<ConfigChannel>().GetLine(3);
                var scoreTitle = ConfigManager.GetConfig<ConfigScoreTitle>().getScoreTitleInfo(_data.honor);

                // The configured minimum level is a language-dependent string that must parse as
                // an integer; otherwise int.Parse throws and the rest of the row stays unset.
                var levelMinStr= Util.GetCfgStrByLang(channelConfig.LevelMin);
                var levelMinInt = int.Parse(levelMinStr);
                // A missing score title or an empty BatteSettleBg falls back to the default list
                // background.
                if (_data.level >= levelMinInt&&scoreTitle != null&&scoreTitle.BatteSettleBg!="")
                    {
                        ExtendFuncHelper.SetSprite(_bg_vipImg, ResourceManager.LoadSprite("Settle", scoreTitle.BatteSettleBg));
                    }
                    else
                    {
                        ExtendFuncHelper.SetSprite(_bg_vipImg, ResourceManager.LoadSprite("Common", "list_bg1"));
                    }
            }
        }

        if (m_itemList != null)
        {
            // The item grid is filled and shown only in layouts that have a weapon section.
            m_itemList.Data = _data.itemList;
            ExtendFuncHelper.TrySetActive(m_itemList.gameObject, true);
        }

        if (_data != null)
        {

            // With titles, the name moves up to y 10 to make room for the title icons; with an
            // empty or null list it sits at y 0 and the grid is emptied.
            if (_data.titles != null)
            {
                if (_data.titles.Count == 0)
                {
                    _name_txt.rectTransform.anchoredPosition = new Vector3(_name_txt.transform.localPosition.x, 0);
                    if (m_titles != null)
                        m_titles.Data = new object[0];
                }
                else
                {
                    if (m_titles != null)
                        m_titles.Data = _data.titles.ToArray()
;                    _name_txt.rectTransform.anchoredPosition = new Vector3(_name_txt.transform.localPosition.x, 10);
                }
            }
            else {
                _name_txt.rectTransform.anchoredPosition = new Vector3(_name_txt.transform.localPosition.x, 0);
                if (m_titles != null)
                    m_titles.Data = new object[0];
            }

        }

        // The frame shown is the higher of the player's hero card type and the one granted by
        // their VIP level, compared by enum value; heroType 1 with a VIP head value of 2 shows
        // type 2.
        EnumHeroCardType type = (EnumHeroCardType)_data.heroType;

        int vipHead = VipDataManager.Instance.GetHeadBgHeroCard(_data.vipLevel);
        
        type = vipHead > (int)type ? (EnumHeroCardType)vipHead : type;

        // Hidden first, so the none type leaves the frame off.
        ExtendFuncHelper.TrySetActive(_headVip.gameObject, false);

        if (type != EnumHeroCardType.none)
        {

            ExtendFuncHelper.TrySetActive(_headVip.gameObject, true);

            if (type == EnumHeroCardType.normal)
            {
                ExtendFuncHelper.SetSprite(_headVip, ResourceManager.LoadSprite("HeroCard", "head_normal"));
            }
            else if (type == EnumHeroCardType.super)
            {
                ExtendFuncHelper.SetSprite(_headVip, ResourceManager.LoadSprite("HeroCard", "head_super"));
            }
            else if (type == EnumHeroCardType.legend)
            {
                ExtendFuncHelper.SetSprite(_headVip, ResourceManager.LoadSprite("HeroCard", "head_legend"));
                // The legend effect is created once per row and kept on later calls.
                if(_headEffect == null)
                {
                    _headEffect = UIEffect.ShowEffect(_headVip.transform, "UI_wanjiatouxiangkuang", false);
                }
            }

        }

        if (m_titleImg != null)
        {
            // A positive playerTitleId shows the achievement icon named in the config; an id with
            // no config line enables the image but keeps its current sprite.
            if (_data.playerTitleId > 0)
            {
                m_titleImg.enabled = true;
                var configAchievementIcon = ConfigManager.GetConfig<ConfigAchievementIcon>();
                var configAchievementIconLine = configAchievementIcon.GetLine(_data.playerTitleId);
                if (configAchievementIconLine != null)
                {
                    ExtendFuncHelper.SetSprite(m_titleImg, ResourceManager.LoadSprite("Achievement", configAchievementIconLine.Name));
                    m_titleImg.SetNativeSize();
                }
            }
            else
            {
                m_titleImg.enabled = false;
            }
        }
    }

    /// <summary>
    /// Renders one career title icon for the titles grid; data must be a p_title_result, whose
    /// title names a sprite in the PlayerInfo atlas.
    /// </summary>
    public class TitleIcon : ItemRender
    {
        private Image m_icon;

        public override void Awake()
        {
            m_icon = transform.Find("").GetComponent<Image>();
        }

        protected override void OnSetData(object data)
        {
            p_title_result result = data as p_title_result;
            ExtendFuncHelper.SetSprite(m_icon, ResourceManager.LoadSprite("PlayerInfo", result.title));
        }

    }


    /// <summary>
    /// Elo-style rating change. xiishu is the expected result 1/(1+10^((avg_honor-honor)/400)).
    /// Zhishu is the factor: 32 up to 2000 honor, 152-0.06·avg_honor above 2000, and 8 above 2400.
    /// The result is factor × (result − expected), rounded up. With honor 1500 and avg 1700 the
    /// expected result is about 0.240, so a win gives ceil(32 × 0.760) = 25 and a loss gives
    /// ceil(−7.68) = −7.
    /// </summary>
    private int calculateAddHonor(int honor, int avg_honor, bool is_win)
    {
        int honorVal = 0;
        int IingVal = is_win ? 1 : 0;
        double xiishu = 1.0 / (1f + Mathf.Pow(10, (avg_honor - honor) / 400.0f));
        double Zhishu = 32.0;
        if (honor > 2400)
        {
            Zhishu = 8;
        }
        else if (honor > 2000)
        {
            Zhishu = 152 - 0.06 * avg_honor;
        }
        honorVal = (int)Mathf.Ceil((float)(Zhishu * (IingVal - xiishu)));
        return honorVal;
    }
    /// <summary>
    /// Returns the report button's local position, or zero before Awake has found the button.
    /// </summary>
    public Vector3 reportBtnPos
    {
        get
        {
            if (_report_btn == null)
                return Vector3.zero;
            return _report_btn.transform.localPosition;
        }
    }

    /// <summary>
    /// Same as reportBtnPos, for the add-friend button.
    /// </summary>
    public Vector3 addfriendBtnPos
    {
        get
        {
            if (_addfriend_btn == null)
                return Vector3.zero;
            return _addfriend_btn.transform.localPosition;
        }
    }
}
