/*
 * A Unity UI panel for a ranked-match team lobby, with up to five player slots and mode, rank and
 * title displays. On show it joins or creates a match room if needed and redraws the slots from
 * the room state. It then sends the current rule and the selected mode groups to the server. Room,
 * rank and player-view replies come back through the Toc_ methods, which refresh the slots or open
 * other panels. Clicking a taken slot opens a host or guest drop list. The chosen entry acts on
 * whichever player is held in m_selected_data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

  internal class PanelTeam : PanelRoomBase
  {
    /// <summary>
    /// Number of teammate slots; Init, OnDestroy, OnUpdateTeamList and the click handlers all loop
    /// over exactly this many entries of m_listTeamItem.
    /// </summary>
    private const int TEAM_ITEM_SIZE = 5;

    private GameObject m_goTeamList;

    private GameObject m_goTeamOperation;

    /// <summary>
    /// Slot records, index 0 is always the leader's slot after OnUpdateTeamList; each pairs a scene
    /// object with the player shown in it and whether it is taken.
    /// </summary>
    private PanelTeam.ItemData[] m_listTeamItem;

    private GameObject m_goBtnChangeMode;

    private GameObject m_guestTxt;

    private GameObject m_goBtnStart;

    private GameObject m_goBtnModeRank;

    private Image _title_img;

    private Image _title_name_img;

    private Image _title_name_img_en;

    private Image m_rankImg;

    private Text _score_txt;

    private Text m_rank;

    private GameObject _poplist_mask;

    private Text m_ruleName;

    private List<ConfigSpecialRuleListLine> m_clt;

    /// <summary>
    /// Rule line matching the last room info's rule, or null when the config has no line for it.
    /// </summary>
    private ConfigSpecialRuleListLine ruleSel;

    /// <summary>
    /// Mode category driving this panel: 1 switches scores, rule help and the mode label to the
    /// joke variant, 0 is the normal ranked mode.
    /// </summary>
    private int ruleType;

    private int bigType;

    /// <summary>
    /// Player chosen by the last slot click; OnOpListItemSelected reads it, so it must be set
    /// before a drop list entry is picked.
    /// </summary>
    private p_player_info m_selected_data;

    /// <summary>
    /// True when the local role is the room leader; decides which drop list is shown and whether
    /// start and mode buttons appear.
    /// </summary>
    private bool m_bIsOwner;

    private GameObject m_btnMode;

    private GameObject m_modetri;

    private Text m_modeName;

    /// <summary>
    /// Room info waiting to be applied; OnShow fills it from RoomModel and clears it right after
    /// use.
    /// </summary>
    private toc_room_info m_tempTeamListData;

    /// <summary>
    /// Overwritten by every InitTeamItem call, so it ends up holding the last reset slot's name
    /// position.
    /// </summary>
    private Vector2 m_anchorName;

    private ItemDropInfo[] modes;

    /// <summary>
    /// Static, so the selected rule survives between panel instances and shows; OnShow may reset it
    /// to "all" or "joke" by bigType.
    /// </summary>
    public static string rule = "all";

    /// <summary>
    /// Drop list for the room leader; same entries as the guest list plus the KICK subtype.
    /// </summary>
    private ItemDropInfo[] m_hostOpArr = new ItemDropInfo[]
    {
      new ItemDropInfo
      {
        type = "OPERATION",
        subtype = "LOOKUP",
        label = "Проверить"
      },
      new ItemDropInfo
      {
        type = "OPERATION",
        subtype = "ADDFRIEND",
        label = "Добавить"
      },
      new ItemDropInfo
      {
        type = "OPERATION",
        subtype = "KICK",
        label = "Исключить из лобби"
      },
      new ItemDropInfo
      {
        type = "OPERATION",
        subtype = "CHAT",
        label = "Личн. чат"
      }
    };

    /// <summary>
    /// Drop list for non-leaders, without KICK; OnOpListItemSelected dispatches on subtype, so
    /// labels can change freely.
    /// </summary>
    private ItemDropInfo[] m_guestOpArr = new ItemDropInfo[]
    {
      new ItemDropInfo
      {
        type = "OPERATION",
        subtype = "LOOKUP",
        label = "Проверить"
      },
      new ItemDropInfo
      {
        type = "OPERATION",
        subtype = "ADDFRIEND",
        label = "Добавить"
      },
      new ItemDropInfo
      {
        type = "OPERATION",
        subtype = "CHAT",
        label = "Личн. чат"
      }
    };

    /// <summary>
    /// Sets room functions and the prefab path, and queues the prefab and atlases that the sprite
    /// loads below draw from ("RankList", "PlayerInfo", "Common").
    /// </summary>
    public PanelTeam()
    {
      SetRoomFunc(RoomFunc.InviteFriend, RoomFunc.RankMatching);
      SetPanelPrefabPath("UI/Team/PanelTeam");
      AddPreLoadRes("UI/Team/PanelTeam", EResType.UI, 0);
      AddPreLoadRes("Atlas/Room", EResType.Atlas, 0);
      AddPreLoadRes("Atlas/Hall", EResType.Atlas, 0);
      AddPreLoadRes("Atlas/Setting", EResType.Atlas, 0);
      AddPreLoadRes("Atlas/Common", EResType.Atlas, 0);
      AddPreLoadRes("Atlas/RankList", EResType.Atlas, 0);
      AddPreLoadRes("Atlas/PlayerInfo", EResType.Atlas, 0);
    }

    /// <summary>
    /// Caches scene objects by path and builds the five slot records; every Find path must exist in
    /// the prefab or this throws on .gameObject or component access.
    /// </summary>
    public override void Init()
    {
      base.Init();
      this.ruleType = 0;
      this.m_goTeamList = m_tran.Find("pageframe/team/teamlist").gameObject;
      this.m_rank = m_tran.Find("optionframe/myrank/rank").gameObject.GetComponent<Text>();
      this.m_goTeamOperation = m_tran.Find("optionframe").gameObject;
      this.m_goBtnStart = this.m_goTeamOperation.transform.Find("btnStart").gameObject;
      this.m_guestTxt = m_tran.Find("optionframe/WaitText").gameObject;
      this.m_ruleName = m_tran.Find("optionframe/WaitText/modename/Text").GetComponent<Text>();
      this.m_goBtnModeRank = m_tran.Find("pageframe/btnModeRankList").gameObject;
      this.m_guestTxt.TrySetActive(false);
      // Slots are named teammate1 to teammate5, so index i - 1 maps child "teammate" + i into the
      // zero-based array.
      this.m_listTeamItem = new PanelTeam.ItemData[5];
      for (int i = 1; i <= 5; i++)
      {
        GameObject go = this.m_goTeamList.transform.Find("teammate" + i).gameObject;
        GameObject gameObject = go.transform.Find("ask_tip").gameObject;
        // The invite button and the whole slot both get handlers; the slot click shows the drop
        // list, the ask_tip click invites or shows the same drop list.
        UGUIClickHandler.Get(gameObject).onPointerClick += this.OnClickInviteFriend;
        UGUIClickHandler.Get(go).onPointerClick += new UGUIClickHandler.PointerEvetCallBackFunc(this.ShowInfoMenu);
        PanelTeam.ItemData itemData = new PanelTeam.ItemData();
        itemData.m_goItem = go;
        itemData.m_data = null;
        itemData.m_state = PanelTeam.ITEM_STATE.NORMAL;
        this.m_listTeamItem[i - 1] = itemData;
        this.InitTeamItem(itemData);
      }
      // List and operations stay hidden until OnUpdateTeamList receives room data and turns them
      // on.
      this.m_goTeamList.TrySetActive(false);
      this.m_goTeamOperation.TrySetActive(false);
      this._title_img = m_tran.Find("optionframe/titleframe/titleicon").GetComponent<Image>();
      this.m_rankImg = m_tran.Find("optionframe/titleframe/titleicon/rank").GetComponent<Image>();
      this._title_name_img = m_tran.Find("optionframe/titleframe/titlename").GetComponent<Image>();
      this._title_name_img_en = m_tran.Find("optionframe/titleframe/titlenameen").GetComponent<Image>();
      this._score_txt = m_tran.Find("optionframe/operation/score").GetComponent<Text>();
      this._poplist_mask = m_tran.Find("poplistpanel").gameObject;
      this._poplist_mask.TrySetActive(false);
      this.m_btnMode = m_tran.Find("optionframe/modebtn").gameObject;
      this.m_modeName = m_tran.Find("optionframe/modebtn/Text").GetComponent<Text>();
      this.m_modetri = m_tran.Find("optionframe/modebtn/Image").gameObject;
      this.ruleSel = null;
      this.bigType = 0;
    }

    /// <summary>
    /// Wires the popup mask, rule help, rank list, mode rank and mode buttons; the slot handlers
    /// were already attached in Init.
    /// </summary>
    public override void InitEvent()
    {
      UGUIClickHandler.Get(this._poplist_mask).onPointerClick += this.OnShowMenuHandler;
      GameObject gameObject = m_tran.Find("pageframe/ruleintro").gameObject;
      UGUIClickHandler.Get(gameObject).onPointerClick += delegate(GameObject param0, PointerEventData param1)
      {
        UIManager.PopRulePanel("Ranking");
      };
      GameObject gameObject2 = m_tran.Find("optionframe/btnRankList").gameObject;
      UGUIClickHandler.Get(gameObject2).onPointerClick += this.OnClickRankBtn;
      UGUIClickHandler.Get(this.m_goBtnModeRank).onPointerClick += this.OnClickModeRankBtn;
      UGUIClickHandler.Get(this.m_btnMode).onPointerClick += this.OnChangeModeClick;
    }

    private void OnClickRankBtn(GameObject target, PointerEventData eventData)
    {
      UIManager.ShowPanel<PanelTeamRank>(new object[] { this.bigType });
    }

    private void OnClickModeRankBtn(GameObject target, PointerEventData eventData)
    {
      // The callback runs when the rank list returns: it picks the match channel again and asks
      // the server to join or create a room there.
      PanelRankList.OnBackCallBack = delegate
      {
        RoomModel.m_channel = RoomModel.FindChannelByType(ChannelTypeEnum.match, null);
        NetLayer.Send(new tos_joinroom_create
        {
          channel = RoomModel.m_channel,
          stage = 0
        });
      };
      PanelRankList.OpenPanel(8);
    }

    private void showRuleDesc()
    {
      if (this.bigType == 1)
      {
        UIManager.PopRulePanel("JokeMatch");
        return;
      }
      UIManager.PopRulePanel("Ranking");
    }

    /// <summary>
    /// Mode switching is offered only outside mode 0; in that mode the click does nothing.
    /// </summary>
    private void OnChangeModeClick(GameObject target, PointerEventData eventData)
    {
      if (this.bigType == 0)
      {
        return;
      }
      UIManager.PopPanel<PanelRankMode>(null, true, null, LayerType.POP, 0.75f);
    }

    /// <summary>
    /// Stores the picked subtype as the shared rule and sends it with an empty rule list.
    /// </summary>
    private void ModeSelect(ItemDropInfo item)
    {
      PanelTeam.rule = item.subtype;
      NetLayer.Send(new tos_room_rule
      {
        rule = item.subtype,
        rule_list = new string[0]
      });
    }

    /// <summary>
    /// Closes any open drop list and its mask; called by the mask click and parameterless from
    /// elsewhere thanks to the defaults.
    /// </summary>
    private void OnShowMenuHandler(GameObject target = null, PointerEventData eventData = null)
    {
      UIManager.HideDropList();
      this._poplist_mask.TrySetActive(false);
    }

    /// <summary>
    /// Order matters: room data is applied first, then bigType is set, as the score title, rule and
    /// mode list all depend on it.
    /// </summary>
    public override void OnShow()
    {
      base.OnShow();
      if (!RoomModel.IsInRoom)
      {
        NetLayer.Send(new tos_joinroom_create
        {
          channel = RoomModel.FindChannelByType(ChannelTypeEnum.match, null),
          stage = 0
        });
      }
      // Applies room info already in RoomModel, so slots show at once instead of waiting for the
      // next room message.
      this.m_tempTeamListData = RoomModel.RoomInfo;
      if (this.m_tempTeamListData != null)
      {
        this.OnUpdateTeamList(this.m_tempTeamListData);
        this.m_tempTeamListData = null;
      }
      this.bigType = RoomModel.matchType;
      // Passed parameters override the room's match type: a second parameter is cast to int as the
      // mode, while one parameter alone forces mode 0.
      if (base.HasParams())
      {
        if (this.m_params.Length >= 2)
        {
          this.bigType = (int)this.m_params[1];
        }
        else
        {
          this.bigType = 0;
        }
      }
      this.updateScoreTitle();
      ConfigSpecialRuleListLine line = ConfigManager.GetConfig<ConfigSpecialRuleList>().GetLine(PanelTeam.rule);
      // The rule is reset only when the current rule has a config line; otherwise it is sent
      // unchanged.
      if (line != null)
      {
        if (this.bigType == 0)
        {
          PanelTeam.rule = "all";
          this.m_modeName.text = "Обычный режим";
          this.m_modetri.TrySetActive(false);
          this.m_goBtnModeRank.TrySetActive(false);
        }
        else
        {
          PanelTeam.rule = "joke";
          this.m_modeName.text = "Режим Веселье";
          this.m_modetri.TrySetActive(true);
          this.m_goBtnModeRank.TrySetActive(true);
        }
      }
      NetLayer.Send(new tos_player_my_ranks());
      // The rule goes out twice: first with an empty list, then below with every mode group of the
      // selected rank modes.
      NetLayer.Send(new tos_room_rule
      {
        rule = PanelTeam.rule,
        rule_list = new string[0]
      });
      this.UpdateModeName();
      List<string> list = new List<string>();
      // Flattens the ModeGroup arrays, e.g. two selections with groups {a,b} and {c} give the list
      // a, b, c.
      for (int i = 0; i < RoomModel.m_rankmodeSelect.Count; i++)
      {
        for (int j = 0; j < RoomModel.m_rankmodeSelect[i].ModeGroup.Length; j++)
        {
          list.Add(RoomModel.m_rankmodeSelect[i].ModeGroup[j]);
        }
      }
      NetLayer.Send(new tos_room_rule
      {
        rule_list = list.ToArray(),
        rule = PanelTeam.rule
      });
    }

    /// <summary>
    /// Rebuilds m_clt with the special rules whose RuleType equals bigType; it must run after
    /// bigType changes.
    /// </summary>
    private void UpdateModeName()
    {
      ConfigSpecialRuleList config = ConfigManager.GetConfig<ConfigSpecialRuleList>();
      this.m_clt = new List<ConfigSpecialRuleListLine>();
      for (int i = 0; i < config.m_dataArr.Length; i++)
      {
        if (config.m_dataArr[i].RuleType == this.bigType)
        {
          this.m_clt.Add(config.m_dataArr[i]);
        }
      }
    }

    /// <summary>
    /// Picks the honor score by mode, finds its title tier and derives sprite names from it, e.g.
    /// Level 3 loads "rank3" and IconKey plus "word" and "worden" load the name images.
    /// </summary>
    private void updateScoreTitle()
    {
      int num = PlayerSystem.roleData.honor;
      if (this.bigType == 1)
      {
        num = PlayerSystem.roleData.honor_joke;
      }
      TDScoreTitle scoreTitleInfo = ConfigManager.GetConfig<ConfigScoreTitle>().getScoreTitleInfo(num);
      if (scoreTitleInfo != null)
      {
        this._title_img.enabled = true;
        this.m_rankImg.enabled = true;
        this._title_name_img.enabled = true;
        this._title_name_img_en.enabled = true;
        ExtendFuncHelper.SetSprite(this._title_img, ResourceManager.LoadSprite("RankList", scoreTitleInfo.IconKey), "");
        this._title_img.SetNativeSize();
        Sprite sprite = ResourceManager.LoadSprite("RankList", string.Format("rank{0}", scoreTitleInfo.Level));
        // A tier without a rank sprite hides only the rank badge; the other title images still
        // show.
        if (sprite != null)
        {
          ExtendFuncHelper.SetSprite(this.m_rankImg, sprite, "");
          this.m_rankImg.SetNativeSize();
        }
        else
        {
          this.m_rankImg.enabled = false;
        }
        ExtendFuncHelper.SetSprite(this._title_name_img, ResourceManager.LoadSprite("RankList", scoreTitleInfo.IconKey + "word"), "");
        ExtendFuncHelper.SetSprite(this._title_name_img_en, ResourceManager.LoadSprite("RankList", scoreTitleInfo.IconKey + "worden"), "");
        this._title_name_img.SetNativeSize();
        this._title_name_img_en.SetNativeSize();
      }
      else
      {
        this._title_img.enabled = false;
        this.m_rankImg.enabled = false;
        this._title_name_img.enabled = false;
        this._title_name_img_en.enabled = false;
      }
      this._score_txt.text = num.ToString();
    }

    public override void OnHide()
    {
      base.OnHide();
    }

    /// <summary>
    /// Back goes to the team mode panel instead of the default back behavior.
    /// </summary>
    public override void OnBack()
    {
      UIManager.ShowPanel<PanelTeamMode>(null);
    }

    /// <summary>
    /// Removes the invite handlers added in Init; it relies on m_listTeamItem being filled, so Init
    /// must have run.
    /// </summary>
    public override void OnDestroy()
    {
      for (int i = 0; i < 5; i++)
      {
        UGUIClickHandler.Get(this.m_listTeamItem[i].m_goItem.transform.Find("ask_tip").gameObject).onPointerClick -= this.OnClickInviteFriend;
      }
    }

    public override void Update()
    {
      base.Update();
    }

    /// <summary>
    /// Puts a slot back to empty: only the invite icons show, player data is cleared and the state
    /// returns to NORMAL.
    /// </summary>
    private void InitTeamItem(PanelTeam.ItemData item)
    {
      item.m_goItem.transform.Find("head").gameObject.TrySetActive(false);
      item.m_goItem.transform.Find("armylvl").gameObject.TrySetActive(false);
      item.m_goItem.transform.Find("inner").gameObject.TrySetActive(false);
      item.m_goItem.transform.Find("owner").gameObject.TrySetActive(false);
      item.m_goItem.transform.Find("goldace").gameObject.TrySetActive(false);
      item.m_goItem.transform.Find("silverace").gameObject.TrySetActive(false);
      item.m_goItem.transform.Find("acheive").gameObject.TrySetActive(false);
      item.m_goItem.transform.Find("ask").gameObject.TrySetActive(true);
      item.m_goItem.transform.Find("ask_tip").gameObject.TrySetActive(true);
      item.m_goItem.transform.Find("vip").gameObject.TrySetActive(false);
      this.m_anchorName = item.m_goItem.transform.Find("inner/name").GetComponent<RectTransform>().anchoredPosition;
      item.m_data = null;
      item.m_state = PanelTeam.ITEM_STATE.NORMAL;
    }

    /// <summary>
    /// Finds the clicked slot and opens a drop list only for a taken slot holding another player;
    /// empty slots and the local player's own slot do nothing.
    /// </summary>
    private void ShowInfoMenu(GameObject target, PointerEventData eventData)
    {
      for (int i = 0; i < 5; i++)
      {
        PanelTeam.ItemData itemData = this.m_listTeamItem[i];
        if (itemData.m_goItem.gameObject == target)
        {
          this.m_selected_data = itemData.m_data;
          if (itemData.m_state == PanelTeam.ITEM_STATE.HOLD && this.m_selected_data != null && this.m_selected_data.id != PlayerSystem.roleId)
          {
            if (this.m_bIsOwner)
            {
              this._poplist_mask.TrySetActive(true);
              // The mask is turned on before the list so that a click outside closes it through
              // OnShowMenuHandler.
              UIManager.ShowDropList(this.m_hostOpArr, new Action<ItemDropInfo>(this.OnOpListItemSelected), m_tran, itemData.m_goItem, 220f, 30f, UIManager.DropListPattern.Ex);
              return;
            }
            this._poplist_mask.TrySetActive(true);
            UIManager.ShowDropList(this.m_guestOpArr, new Action<ItemDropInfo>(this.OnOpListItemSelected), m_tran, itemData.m_goItem, 220f, 30f, UIManager.DropListPattern.Ex);
            return;
          }
          break;
        }
      }
    }

    /// <summary>
    /// Clears the selection first, so an empty slot click leaves no stale player for the drop list
    /// handler.
    /// </summary>
    private void OnClickInviteFriend(GameObject target, PointerEventData eventData)
    {
      this.m_selected_data = null;
      // A match with m_goBtnChangeMode asks the server for the friend invite list without looking
      // at slots.
      if (this.m_goBtnChangeMode == target)
      {
        NetLayer.Send(new tos_player_room_invitelist
        {
          is_friend = true,
          stage = 0,
          stage_type = ""
        });
        return;
      }
      for (int i = 0; i < 5; i++)
      {
        PanelTeam.ItemData itemData = this.m_listTeamItem[i];
        if (itemData.m_goItem.transform.Find("ask_tip").gameObject == target)
        {
          this.m_selected_data = itemData.m_data;
          // A taken slot of another player shows the drop list; one taken by the local player does
          // nothing; an empty slot requests the friend invite list.
          if (itemData.m_state == PanelTeam.ITEM_STATE.HOLD)
          {
            if (this.m_selected_data != null && this.m_selected_data.id != PlayerSystem.roleId)
            {
              if (this.m_bIsOwner)
              {
                this._poplist_mask.TrySetActive(true);
                UIManager.ShowDropList(this.m_hostOpArr, new Action<ItemDropInfo>(this.OnOpListItemSelected), m_tran, itemData.m_goItem, 220f, 30f, UIManager.DropListPattern.Ex);
                return;
              }
              this._poplist_mask.TrySetActive(true);
              UIManager.ShowDropList(this.m_guestOpArr, new Action<ItemDropInfo>(this.OnOpListItemSelected), m_tran, itemData.m_goItem, 220f, 30f, UIManager.DropListPattern.Ex);
              return;
            }
          }
          else
          {
            NetLayer.Send(new tos_player_room_invitelist
            {
              is_friend = true,
              stage = 0,
              stage_type = ""
            });
          }
        }
      }
    }

    /// <summary>
    /// Runs the picked action on m_selected_data; LOOKUP and ADDFRIEND call friend helpers, KICK
    /// sends a kick request, CHAT opens a private chat.
    /// </summary>
    private void OnOpListItemSelected(ItemDropInfo data)
    {
      this._poplist_mask.TrySetActive(false);
      if (this.m_selected_data == null)
      {
        return;
      }
      long id = this.m_selected_data.id;
      if (data.subtype == "LOOKUP")
      {
        PlayerFriendData.ViewPlayer(id);
        return;
      }
      if (data.subtype == "ADDFRIEND")
      {
        PlayerFriendData.AddFriend(id);
        return;
      }
      // Reversed test: any subtype other than CHAT falls here, and only KICK sends a message;
      // unknown subtypes do nothing.
      if (!(data.subtype == "CHAT"))
      {
        if (data.subtype == "KICK")
        {
          NetLayer.Send(new tos_room_kick_player
          {
            id = id
          });
        }
        return;
      }
      // Builds a chat record from the slot's player data, marked online and with its friend flag
      // from the friend list.
      PlayerRecord playerRecord = new PlayerRecord();
      playerRecord.m_iPlayerId = id;
      playerRecord.m_strName = PlayerSystem.GetRoleNameFull(this.m_selected_data.name, this.m_selected_data.id);
      playerRecord.m_iLevel = this.m_selected_data.level;
      playerRecord.m_bOnline = true;
      playerRecord.m_isFriend = PlayerFriendData.singleton.isFriend(id);
      playerRecord.m_iHead = this.m_selected_data.icon;
      ChatMsgTips rd = new ChatMsgTips
      {
        m_rcd = playerRecord,
        m_eChannel = CHAT_CHANNEL.CC_PRIVATE
      };
      UIManager.PopChatPanel<PanelChatSmall>(new object[]
      {
        rd
      }, false, null);
    }

    /// <summary>
    /// Resets all slots and refills them so the leader is always in slot 0 and the others keep
    /// their order after it.
    /// </summary>
    private void OnUpdateTeamList(toc_room_info teamData)
    {
      this.m_goTeamList.TrySetActive(true);
      this.m_goTeamOperation.TrySetActive(true);
      p_player_info[] players = teamData.players;
      long leader = teamData.leader;
      if (leader == PlayerSystem.roleId)
      {
        this.m_bIsOwner = true;
      }
      else
      {
        this.m_bIsOwner = false;
      }
      for (int i = 0; i < 5; i++)
      {
        this.InitTeamItem(this.m_listTeamItem[i]);
      }
      bool flag = false;
      // Players before the leader go one slot up; after the leader they keep their index. Example:
      // [A, L, B] with leader L puts L in 0, A in 1, B in 2.
      for (int j = 0; j < players.Length; j++)
      {
        p_player_info p_player_info = players[j];
        long id = p_player_info.id;
        if (id == leader)
        {
          flag = true;
          PanelTeam.ItemData data = this.m_listTeamItem[0];
          this.HoldTeamListSlot(data, p_player_info);
        }
        else if (!flag)
        {
          // If no player is the leader, players go to slots 1 to 4, slot 0 stays empty and a fifth
          // player is not shown.
          if (j + 1 < 5)
          {
            PanelTeam.ItemData data2 = this.m_listTeamItem[j + 1];
            this.HoldTeamListSlot(data2, p_player_info);
          }
        }
        else if (j < 5)
        {
          PanelTeam.ItemData data3 = this.m_listTeamItem[j];
          this.HoldTeamListSlot(data3, p_player_info);
        }
      }
      // The owner badge shows only when slot 0 was actually filled.
      PanelTeam.ItemData itemData = this.m_listTeamItem[0];
      if (itemData.m_state == PanelTeam.ITEM_STATE.HOLD)
      {
        itemData.m_goItem.transform.Find("owner").gameObject.TrySetActive(true);
      }
      this.ShowOperationPri();
    }

    /// <summary>
    /// Fills a slot with a player's icon, level, name, server tag, member badge, title counts and
    /// background; a slot already HOLD is left unchanged, so the first player put there wins.
    /// </summary>
    private void HoldTeamListSlot(PanelTeam.ItemData item, p_player_info data)
    {
      if (item.m_state == PanelTeam.ITEM_STATE.HOLD)
      {
        return;
      }
      item.m_state = PanelTeam.ITEM_STATE.HOLD;
      item.m_data = data;
      item.m_goItem.transform.Find("ask").gameObject.TrySetActive(false);
      item.m_goItem.transform.Find("ask_tip").gameObject.TrySetActive(false);
      GameObject gameObject = item.m_goItem.transform.Find("head").gameObject;
      gameObject.TrySetActive(true);
      Image component = gameObject.transform.Find("icon").GetComponent<Image>();
      ExtendFuncHelper.SetSprite(component, ResourceManager.LoadRoleIconBig(data.icon, 0), "");
      component.SetNativeSize();
      // The large role icon is shown at 80 percent of its native size.
      component.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
      GameObject gameObject2 = item.m_goItem.transform.Find("armylvl").gameObject;
      gameObject2.TrySetActive(true);
      Image component2 = gameObject2.transform.Find("army").GetComponent<Image>();
      ExtendFuncHelper.SetSprite(component2, ResourceManager.LoadArmyIcon(data.level), "");
      Text component3 = gameObject2.transform.Find("level").GetComponent<Text>();
      component3.text = string.Format("{0} ур", data.level);
      GameObject gameObject3 = item.m_goItem.transform.Find("inner").gameObject;
      gameObject3.TrySetActive(true);
      Text component4 = gameObject3.transform.Find("name").GetComponent<Text>();
      component4.text = data.name;
      Text component5 = gameObject3.transform.Find("serverName").GetComponent<Text>();
      component5.text = "[" + PlayerSystem.GetRoleSeverCNName(data.id) + "]";
      GameObject gameObject4 = item.m_goItem.transform.Find("vip").gameObject;
      Image component6 = item.m_goItem.transform.Find("vip").GetComponent<Image>();
      MemberManager.MEMBER_TYPE vipType = (MemberManager.MEMBER_TYPE)data.vip_level;
      // Member type 0 hides the badge; any type other than the two named ones leaves it as
      // InitTeamItem left it, hidden.
      if (vipType == 0)
      {
        gameObject4.TrySetActive(false);
      }
      else if (vipType == MemberManager.MEMBER_TYPE.MEMBER_NORMAL)
      {
        gameObject4.TrySetActive(true);
        ExtendFuncHelper.SetSprite(component6, ResourceManager.LoadSprite("Common", "member_icon"), "");
        component6.SetNativeSize();
      }
      else if (vipType == MemberManager.MEMBER_TYPE.MEMBER_HIGH)
      {
        gameObject4.TrySetActive(true);
        ExtendFuncHelper.SetSprite(component6, ResourceManager.LoadSprite("Common", "high_member_icon"), "");
        component6.SetNativeSize();
      }
      GameObject gameObject5 = gameObject3.transform.Find("vipname").gameObject;
      gameObject5.TrySetActive(false);
      Transform transform = item.m_goItem.transform.Find("goldace");
      transform.gameObject.TrySetActive(true);
      Text component7 = transform.Find("num").GetComponent<Text>();
      // Assumes titles has at least three entries: index 1 fills the gold slot, 2 the silver slot
      // and 0 the achievement slot.
      component7.text = data.titles[1].cnt.ToString();
      Image component8 = transform.GetComponent<Image>();
      ExtendFuncHelper.SetSprite(component8, ResourceManager.LoadSprite("PlayerInfo", ConfigTitle.GetIcon(data.titles[1].title, data.titles[1].type)), "");
      Transform transform2 = item.m_goItem.transform.Find("silverace");
      transform2.gameObject.TrySetActive(true);
      Text component9 = transform2.Find("num").GetComponent<Text>();
      component9.text = data.titles[2].cnt.ToString();
      Image component10 = transform2.GetComponent<Image>();
      ExtendFuncHelper.SetSprite(component10, ResourceManager.LoadSprite("PlayerInfo", ConfigTitle.GetIcon(data.titles[2].title, data.titles[2].type)), "");
      Transform transform3 = item.m_goItem.transform.Find("acheive");
      transform3.gameObject.TrySetActive(true);
      Image component11 = transform3.GetComponent<Image>();
      ExtendFuncHelper.SetSprite(component11, ResourceManager.LoadSprite("PlayerInfo", ConfigTitle.GetIcon(data.titles[0].title, data.titles[0].type)), "");
      transform3.Find("num").GetComponent<Text>().text = data.titles[0].cnt.ToString();
      ConfigChannelLine line = ConfigManager.GetConfig<ConfigChannel>().GetLine(3);
      Image component12 = item.m_goItem.GetComponent<Image>();
      TDScoreTitle scoreTitleInfo = ConfigManager.GetConfig<ConfigScoreTitle>().getScoreTitleInfo(data.honor);
      string cfgStrByLang = Util.GetCfgStrByLang(line.LevelMin);
      int num = int.Parse(cfgStrByLang.ToString());
      int level = data.level;
      // A tier background is used only when the player reaches that level, has a tier and the tier
      // names a non-empty background; otherwise "rolebg" is used.
      if (level >= num && scoreTitleInfo != null && string.Empty != scoreTitleInfo.RankRoomBG)
      {
        ExtendFuncHelper.SetSprite(component12, ResourceManager.LoadSprite("RankList", scoreTitleInfo.RankRoomBG), "");
      }
      else
      {
        ExtendFuncHelper.SetSprite(component12, ResourceManager.LoadSprite("RankList", "rolebg"), "");
      }
      // Counts are set again by title name after the index-based defaults, so a title found by
      // name wins over the one at its fixed index.
      foreach (p_title_info p_title_info in data.titles)
      {
        string title = p_title_info.title;
        if (title != null)
        {
          if (!(title == "mvp"))
          {
            if (!(title == "gold_ace"))
            {
              if (title == "silver_ace")
              {
                component9.text = p_title_info.cnt.ToString();
              }
            }
            else
            {
              component7.text = p_title_info.cnt.ToString();
            }
          }
          else
          {
            transform3.Find("num").GetComponent<Text>().text = p_title_info.cnt.ToString();
          }
        }
      }
    }

    /// <summary>
    /// Leaders see the mode and start buttons; everyone else sees the waiting text instead.
    /// </summary>
    private void ShowOperationPri()
    {
      if (this.m_bIsOwner)
      {
        this.m_btnMode.TrySetActive(true);
        this.m_guestTxt.TrySetActive(false);
        this.m_goBtnStart.TrySetActive(true);
        return;
      }
      this.m_btnMode.TrySetActive(false);
      this.m_guestTxt.TrySetActive(true);
      this.m_goBtnStart.TrySetActive(false);
    }

    private void SetTeamListData(toc_room_info data)
    {
      this.m_tempTeamListData = data;
    }

    /// <summary>
    /// Receives room info and redraws slots from RoomModel.RoomInfo, not from data; data supplies
    /// only the rule and sid.
    /// </summary>
    private void Toc_room_info(toc_room_info data)
    {
      this.OnUpdateTeamList(RoomModel.RoomInfo);
      ConfigSpecialRuleListLine line = ConfigManager.GetConfig<ConfigSpecialRuleList>().GetLine(data.rule);
      this.UpdateModeName();
      // When both sid values are non-zero and equal, matching starts right away.
      if (data.sid != 0U && PanelMatchingTips.m_sid != 0U && data.sid == PanelMatchingTips.m_sid)
      {
        NetLayer.Send(new tos_room_start_match());
      }
      this.ruleSel = line;
    }

    private void Toc_room_leave_team(CDict data)
    {
      UIManager.ShowPanel<PanelHallBattle>(null);
    }

    /// <summary>
    /// Opens the player info popup only when it is not already open, passing the view reply and
    /// current content panel.
    /// </summary>
    private void Toc_player_view_player(toc_player_view_player data)
    {
      if (!UIManager.IsOpen<PanelMainPlayerInfo>())
      {
        UIManager.PopPanel<PanelMainPlayerInfo>(new object[]
        {
          data,
          UIManager.CurContentPanel
        }, true, this, LayerType.Chat, 0.75f);
      }
    }

    /// <summary>
    /// Shows the rank of the entry named "qualifying_score" from level 15 upward, or
    /// "newer_qualifying_score" below it; a rank of 0 shows a placeholder text instead of the
    /// number.
    /// </summary>
    private void Toc_player_my_ranks(toc_player_my_ranks data)
    {
      for (int i = 0; i < data.ranks.Length; i++)
      {
        if (PlayerSystem.roleData.level >= 15)
        {
          if (data.ranks[i].name == "qualifying_score")
          {
            if (data.ranks[i].rank == 0)
            {
              this.m_rank.text = "Нету";
            }
            else
            {
              this.m_rank.text = data.ranks[i].rank.ToString();
            }
          }
        }
        else if (data.ranks[i].name == "newer_qualifying_score")
        {
          if (data.ranks[i].rank == 0)
          {
            this.m_rank.text = "Нету";
          }
          else
          {
            this.m_rank.text = data.ranks[i].rank.ToString();
          }
        }
      }
    }

    /// <summary>
    /// NORMAL marks an empty slot offering an invite, HOLD a slot showing a player.
    /// </summary>
    private enum ITEM_STATE
    {
      NORMAL,
      HOLD,
    }

    private class ItemData
    {
      public GameObject m_goItem;

      public p_player_info m_data;

      public PanelTeam.ITEM_STATE m_state;
    }
  }
