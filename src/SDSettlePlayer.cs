/*
 * Holds one player's row of match settlement data: identity and level, camp, combat stats such as
 * kills, deaths, rescues and revives, awards such as MVP and ace flags, scores, play time, items
 * and titles.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SDSettlePlayer
{
  public int playerId;
  public long uid;
  public string name;
  public int level;
  public int camp;
  public int honor;
  public int kill;
  public int death;
  public int spy_cnt;
  public int spy_win;
  public int score;
  public bool mvp;
  public bool gold_ace;
  public bool silver_ace;
  public int icon;
  public float game_time;
  public int rescue_times;
  public int revive_times;
  public int avg_type;
  public bool is_win;
  public int rank_score;
  public MemberManager.MEMBER_TYPE mType;
  public ItemInfo[] itemList;
  public List<p_title_result> titles;
  public int heroType;
  public int playerTitleId;
  public string area;
  public int start_camp;
  public int vipLevel;
}
