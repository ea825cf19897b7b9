/*
 * Builds the end-of-match screen for survival, defend and world boss modes on top of the base
 * settle panel. It adds a round number or win badge, a star rating, a boss kill marker and daily
 * reward counters. Two static handlers store the game type, reward-use counts and star level from
 * server messages. updateData reads those statics, so values that arrive after a refresh show only
 * on the next refresh. Init looks up the child widgets once, OnShow switches the UI camera to
 * clear with solid black, and OnHide and OnDestroy set it back to depth-only clearing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

internal class PanelOldSurvivalSettle : PanelOldSettle
{
  private const int TotalStarLevel = 3;
  private Image m_imgRoundNum1;
  private Image m_imgRoundNum2;
  private Image m_imgRoundSuccess;
  private Image m_imgFirstRewardTips;
  private Image m_imgJoinRewardTips;
  private Image m_imgPassRewardTips;
  private Image m_imgPassRewardResetRips;
  private Text m_txtFirstRewardTimes;
  private Text m_txtJoinRewardTimes;
  private Text m_txtPassRewardTimes;
  private Image m_imgKillBossIcon;
  /// <summary>
  /// Stays -1 until a star message arrives, and -1 hides the whole star row in updateData.
  /// </summary>
  public static int m_starLevel = -1;
  private GameObject m_goStarLevel;
  private List<Image> m_lstStarLevel;
  /// <summary>
  /// Compared with ChannelTypeEnum names, so the stored reward counts are shown only when they were
  /// sent for the mode now on screen.
  /// </summary>
  private static string m_gameType;
  private static int m_joinRewardCountUse;
  private static int m_passRewardCountUse;

  public PanelOldSurvivalSettle()
  {
    this.m_pixelPrefect = false;
    this.SetPanelPrefabPath("UI/Battle/PanelOldSurvivalSettle");
    this.AddPreLoadRes("UI/Battle/PanelOldSurvivalSettle", EResType.UI, 0);
    this.AddPreLoadRes("UI/Battle/SettleWeaponItemRender", EResType.UI, 0);
    this.AddPreLoadRes("Atlas/Battle", EResType.Atlas, 0);
    this.AddPreLoadRes("Atlas/Settle", EResType.Atlas, 1);
    this.AddPreLoadRes("Atlas/Icon", EResType.Atlas, 0);
    // Rooms whose rule starts with world_boss or boss4newer keep the base player limit, and every
    // other rule is capped at 5 rows.
    if (!RoomModel.LastRoomInfo.rule.StartsWith("world_boss") && !RoomModel.LastRoomInfo.rule.StartsWith("boss4newer"))
      this.MaxPlayerCount = 5;
    this.m_lstStarLevel = new List<Image>(3);
  }

  public override void Init()
  {
    base.Init();
    this.m_txtFirstRewardTimes = ((Component) this.m_tran.Find("first_reward_times_txt")).GetComponent<Text>();
    this.m_txtJoinRewardTimes = ((Component) this.m_tran.Find("join_reward_times_txt")).GetComponent<Text>();
    this.m_txtPassRewardTimes = ((Component) this.m_tran.Find("pass_reward_times_txt")).GetComponent<Text>();
    this.m_imgJoinRewardTips = ((Component) this.m_tran.Find("info_canvas/join_reward_tips_img")).GetComponent<Image>();
    this.m_imgPassRewardTips = ((Component) this.m_tran.Find("info_canvas/pass_reward_tips_img")).GetComponent<Image>();
    this.m_imgFirstRewardTips = ((Component) this.m_tran.Find("info_canvas/first_reward_tips_img")).GetComponent<Image>();
    this.m_imgPassRewardResetRips = ((Component) this.m_tran.Find("info_canvas/pass_reward_weekly_reset_tips_img")).GetComponent<Image>();
    this.m_imgRoundNum1 = ((Component) this.m_tran.Find("player_canvas/num1")).GetComponent<Image>();
    this.m_imgRoundNum2 = ((Component) this.m_tran.Find("player_canvas/num2")).GetComponent<Image>();
    this.m_imgRoundSuccess = ((Component) this.m_tran.Find("player_canvas/success")).GetComponent<Image>();
    this.m_goStarLevel = ((Component) this.m_tran.Find("player_canvas/star_level")).gameObject;
    // Runs from 1 to 3 to match TotalStarLevel and the child names, for example
    // star_level_2/star_level_2_icon, so list slot 0 holds the first star.
    for (int index = 1; index <= 3; ++index)
    {
      Image component = ((Component) this.m_tran.Find(string.Format("player_canvas/star_level/star_level_{0}/star_level_{0}_icon", index))).GetComponent<Image>();
      this.m_lstStarLevel.Add(component);
    }
    this.m_imgKillBossIcon = ((Component) this.m_tran.Find("player_canvas2/kill_boss_icon")).GetComponent<Image>();
  }

  public override void OnShow()
  {
    base.OnShow();
    // The black solid clear fills the background behind the panel, and OnHide and OnDestroy both
    // set Depth again so the camera does not stay black after the panel goes.
    UIManager.m_uiCamera.clearFlags = CameraClearFlags.SolidColor;
    UIManager.m_uiCamera.backgroundColor = Color.black;
  }

  public override void OnHide()
  {
    base.OnHide();
    UIManager.m_uiCamera.clearFlags = CameraClearFlags.Depth;
  }

  public override void OnDestroy()
  {
    base.OnDestroy();
    UIManager.m_uiCamera.clearFlags = CameraClearFlags.Depth;
  }

  protected override void updateData()
  {
    base.updateData();
    ((Behaviour) this._camp0_img).enabled = true;
    ((Behaviour) this.m_imgKillBossIcon).enabled = false;
    ((Behaviour) this.m_imgPassRewardResetRips).enabled = RoomModel.ChannelType == ChannelTypeEnum.stage_survival;
    if (RoomModel.ChannelType == ChannelTypeEnum.worldboss)
    {
      this.ShowJoinReward(false);
      this.ShowFirstReward(false);
      if (PanelOldSurvivalSettle.m_gameType == ChannelTypeEnum.worldboss.ToString())
      {
        ((Component) this.m_txtPassRewardTimes).transform.localPosition = ((Component) this.m_txtFirstRewardTimes).transform.localPosition;
        ((Component) this.m_imgPassRewardTips).transform.localPosition = ((Component) this.m_imgFirstRewardTips).transform.localPosition;
        this.ShowPassReward(true);
        int passRewardCountUse = PanelOldSurvivalSettle.m_passRewardCountUse;
        int num = 1;
        // World boss allows one pass reward, so this shows 1/1 before use and 0/1 after. The text
        // goes to the pass reward field, which is shown in the first reward position.
        this.m_txtPassRewardTimes.text = string.Format("{0}/{1}", (num - passRewardCountUse), num);
      }
      else
        this.ShowPassReward(false);
      // Finds the first settle entry with any kills, for example kills [0,0,3,1] gives index 2,
      // and stays -1 if no one killed.
      int index = -1;
      for (int settleIndex = 0; settleIndex < PanelOldSettle.settle_data.Length; ++settleIndex)
      {
        if (PanelOldSettle.settle_data[settleIndex].kill > 0)
        {
          index = settleIndex;
          break;
        }
      }
      // settle_data can be longer than the shown player rows, so the icon is attached only when a
      // matching row exists.
      if (index != -1 && index < this._player_list.Length)
      {
        ((Behaviour) this.m_imgKillBossIcon).enabled = true;
        ((Transform) ((Graphic) this.m_imgKillBossIcon).rectTransform).SetParent(((Component) this._player_list[index]).transform);
        ((Graphic) this.m_imgKillBossIcon).SetNativeSize();
        ((Component) this.m_imgKillBossIcon).transform.localPosition = this._player_list[index].reportBtnPos;
      }
    }
    else
    {
      ExtendFuncHelper.TrySetActive(((Component) this.m_tran.Find("player_canvas/round")).gameObject, true);
      // Rounds of 10 or more are split into tens and units sprites, for example round 23 loads
      // round_2 and round_3.
      if (PanelOldSettle.game_round < 10)
      {
        ((Behaviour) this.m_imgRoundNum2).enabled = false;
        ExtendFuncHelper.SetSprite(this.m_imgRoundNum1, ResourceManager.LoadSprite("Common", "round_" + PanelOldSettle.game_round), "");
        ((Graphic) this.m_imgRoundNum1).SetNativeSize();
      }
      else
      {
        ((Behaviour) this.m_imgRoundNum2).enabled = true;
        ExtendFuncHelper.SetSprite(this.m_imgRoundNum1, ResourceManager.LoadSprite("Common", "round_" + (PanelOldSettle.game_round / 10)), "");
        ExtendFuncHelper.SetSprite(this.m_imgRoundNum2, ResourceManager.LoadSprite("Common", "round_" + (PanelOldSettle.game_round % 10)), "");
        ((Graphic) this.m_imgRoundNum1).SetNativeSize();
        ((Graphic) this.m_imgRoundNum2).SetNativeSize();
      }
      ((Behaviour) this.m_imgRoundSuccess).enabled = this.self_data != null && this.self_data.camp == PanelOldSettle.win_camp;
      if (((Behaviour) this.m_imgRoundSuccess).enabled)
      {
        // On a win the badge replaces the round group and both digit images.
        ExtendFuncHelper.TrySetActive(((Component) this.m_tran.Find("player_canvas/round")).gameObject, false);
        ((Behaviour) this.m_imgRoundNum2).enabled = false;
        ((Behaviour) this.m_imgRoundNum1).enabled = false;
      }
      if (RoomModel.ChannelType == ChannelTypeEnum.survival)
      {
        this.ShowJoinReward(false);
        this.ShowPassReward(false);
        this.ShowFirstReward(false);
        // Survival reads its used count from PlayerSystem instead of the static fields, so with a
        // max of 5 and 2 used the text reads 3/5.
        int dailyRewardCnt = PlayerSystem.survival_data.daily_reward_cnt;
        int num = ConfigMisc.GetInt("survival_reward_daily_max");
        this.m_txtFirstRewardTimes.text = string.Format("{0}/{1}", (num - dailyRewardCnt), num);
      }
      else if (RoomModel.ChannelType == ChannelTypeEnum.defend && PanelOldSurvivalSettle.m_gameType == ChannelTypeEnum.defend.ToString())
      {
        this.ShowJoinReward(true);
        this.ShowPassReward(true);
        this.ShowFirstReward(false);
        int num1 = ConfigMisc.GetInt("defend_join_reward_daily_max");
        int num2 = ConfigMisc.GetInt("defend_finish_reward_daily_max");
        // Shows remaining over max. For example, a join max of 3 with 1 used gives 2/3.
        this.m_txtJoinRewardTimes.text = string.Format("{0}/{1}", (num1 - PanelOldSurvivalSettle.m_joinRewardCountUse), num1);
        this.m_txtPassRewardTimes.text = string.Format("{0}/{1}", (num2 - PanelOldSurvivalSettle.m_passRewardCountUse), num2);
      }
      else
      {
        this.ShowJoinReward(false);
        this.ShowPassReward(false);
        this.ShowFirstReward(false);
      }
      // The star row is decided only in the non-world-boss branch, so world boss screens leave it
      // in whatever state it already had.
      this.ShowStarLevel(PanelOldSurvivalSettle.m_starLevel != -1, PanelOldSurvivalSettle.m_starLevel);
    }
  }

  private void ShowStarLevel(bool isShow, int starLevel)
  {
    if (isShow)
    {
      this.m_goStarLevel.SetActive(true);
      // Lights stars below the level, so a level of 2 enables icons 0 and 1, and 0 lights none.
      for (int index = 0; index < 3; ++index)
        ((Behaviour) this.m_lstStarLevel[index]).enabled = starLevel > index;
    }
    else
      this.m_goStarLevel.SetActive(false);
  }

  private void ShowJoinReward(bool isShow)
  {
    ((Behaviour) this.m_imgJoinRewardTips).enabled = isShow;
    ((Behaviour) this.m_txtJoinRewardTimes).enabled = isShow;
  }

  private void ShowPassReward(bool isShow)
  {
    ((Behaviour) this.m_imgPassRewardTips).enabled = isShow;
    ((Behaviour) this.m_txtPassRewardTimes).enabled = isShow;
  }

  private void ShowFirstReward(bool isShow)
  {
    ((Behaviour) this.m_imgFirstRewardTips).enabled = isShow;
    ((Behaviour) this.m_txtFirstRewardTimes).enabled = isShow;
  }

  /// <summary>
  /// Stores used counts rather than remaining counts, and updateData subtracts them from each
  /// mode's configured maximum.
  /// </summary>
  private static void Toc_player_game_reward_times(toc_player_game_reward_times proto)
  {
    PanelOldSurvivalSettle.m_gameType = proto.game_type;
    PanelOldSurvivalSettle.m_joinRewardCountUse = proto.partake_reward;
    PanelOldSurvivalSettle.m_passRewardCountUse = proto.win_reward;
  }

  private static void Toc_player_stage_star(toc_player_stage_star proto)
  {
    Logger.Error("Toc_player_stage_star:  proto.star=" + (object) proto.star, (object[]) null);
    // Overwrites any earlier rating, and the next updateData shows it.
    PanelOldSurvivalSettle.m_starLevel = proto.star;
  }
}
