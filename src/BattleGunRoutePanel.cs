/*
 * Shows progress along the gun-king weapon route for the viewed player and the current kill
 * leader, plus a title refreshed once a second with the kills needed and the time left. updateData
 * reads the battle info, finds the viewed player (the watched player when spectating) and the top
 * killer in the first camp, and works out each one's current rule and the kills made within it
 * from the rule table. setCD sets the end time that Update counts down. Update does nothing until
 * updateData has found a rule.
 */
using UnityEngine;
using UnityEngine.UI;

class BattleGunRoutePanel : MonoBehaviour
{
    private SBattlePlayer _data = null;
    /// <summary>
    /// After updateData, this holds the kills the viewed player has made inside the current rule's
    /// step.
    /// </summary>
    private int _step_kill;
    private TDGunKingRule[] _rules = null;
    private TDGunKingRule _rule = null;
    /// <summary>
    /// A realtime end of the countdown; -1 switches the countdown off.
    /// </summary>
    private float _end_time = 0;
    private float _last_time = 0;

    private Text _title_txt = null;
    private Text _first_txt;
    private Image _guide_ico = null;
    private Image _route_pb = null;
    private Image[] _weapon_list = null;

    private void Awake()
    {
        _rules = ConfigManager.GetConfig<ConfigKing>().m_dataArr;
        _title_txt = gameObject.transform.Find("title_txt").GetComponent<Text>();
        _first_txt = gameObject.transform.Find("first_ico/Text").GetComponent<Text>();
        _guide_ico = gameObject.transform.Find("guide_ico").GetComponent<Image>();
        _route_pb = gameObject.transform.Find("route_pb").GetComponent<Image>();
        // Eight slots; a rule with ID n is placed at slot weapon_img_(n-1).
        _weapon_list = new Image[8];
        for (var i = 0; i < 8; i++)
            _weapon_list[i] = gameObject.transform.Find("weapon_img_" + i).GetComponent<Image>();
    }

    public void setCD(float value)
    {
        // A negative value switches the countdown off. Clearing _last_time makes the next Update
        // refresh the title at once.
        _end_time = value < 0 ? -1 : Time.realtimeSinceStartup + value;
        _last_time = 0;
    }

    public void updateData()
    {
        var info = Singleton<PlayerBattleModel>.Instance.battle_info;
        if (info == null)
            return;
        _data = null;
        SBattlePlayer first_data = null;
        if (info.camps != null && info.camps.Count > 0)
        {
            var player_id = WorldManager.singleton.isViewBattleModel ? ChangeTeamView.watchedPlayerID : WorldManager.singleton.myid;
            foreach (var value in info.camps[0].players)
            {
                if (_data == null && value.actor_id == player_id)
                    _data = value;
                // The comparison is strict, so on equal kills the earlier player stays the leader.
                if (first_data == null || value.kill > first_data.kill)
                    first_data = value;
            }
        }
        _rule = null;
        _step_kill = 0;
        var first_rule = (TDGunKingRule)null;
        var first_kill = 0;
        if (_rules != null && _rules.Length > 0)
        {
            // In one pass, each rule becomes the entry whose ID equals king_weapon_seq, falling
            // back to the first entry if none matches, and the kill count sums SoloNeedKill of
            // every lower ID. Example: needs 2,2,3 with seq 3 give a prior total of 4.
            foreach (TDGunKingRule value in _rules)
            {
                if (_data != null)
                {
                    if (_rule == null || value.ID == _data.king_weapon_seq)
                        _rule = value;
                    if (value.ID < _data.king_weapon_seq)
                        _step_kill += value.SoloNeedKill;
                }
                if (first_data != null)
                {
                    if (first_rule == null || value.ID == first_data.king_weapon_seq)
                        first_rule = value;
                    if (value.ID < first_data.king_weapon_seq)
                        first_kill += value.SoloNeedKill;
                }
            }
        }
        var width = 65F;
        if (_data != null && _rule != null)
        {
            // Continuing the example, 5 kills minus the prior 4 leaves 1 kill within the current
            // step.
            _step_kill = _data.kill - _step_kill;
            // The icon's x is the slot x plus 65 times the fraction of the step done. Example: 1
            // of 3 kills adds about 21.7.
            _guide_ico.rectTransform.anchoredPosition = new Vector2(_weapon_list[_rule.ID - 1].rectTransform.localPosition.x + width * _step_kill / _rule.SoloNeedKill, -20);
            // The 0.021 base is halved mid-step, plus 0.123 per step's worth of total kills.
            // Example: 5 kills, need 3, step kill 1 gives 0.0105+0.205=0.2155.
            _route_pb.fillAmount = 0.021F / (_step_kill % _rule.SoloNeedKill == 0 ? 1 : 2) + 0.123F * _data.kill / _rule.SoloNeedKill;
        }
        if (first_data != null && first_rule != null)
        {
            first_kill = first_data.kill - first_kill;
            _first_txt.rectTransform.parent.GetComponent<RectTransform>().anchoredPosition = new Vector2(_weapon_list[first_rule.ID - 1].rectTransform.localPosition.x + width * first_kill / first_rule.SoloNeedKill, -28);
            _first_txt.text = first_data.name;
        }
        // The guide icon is hidden when the viewed player is the leader, and also when neither was
        // found.
        _guide_ico.enabled = _data != first_data;
        for (var i = 0; i < _weapon_list.Length; i++)
            _weapon_list[i].color = (_rule != null && i < _rule.ID - 1) ? new Color(92F / 255F, 230F / 255F, 255F / 255F) : Color.white;
    }

    private void Update()
    {
        if (_rule == null || _end_time == -1)
            return;
        if (Time.realtimeSinceStartup - _last_time >= 1)
        {
            _last_time = Time.realtimeSinceStartup;
            // Shows "-" for kills when no viewed player was found, and "00:00" while no positive
            // end time is set.
            _title_txt.text = string.Format("Требуется убить для след. ур: {0}  Ост. время: {1}", _data != null ? (_rule.SoloNeedKill - _step_kill).ToString() : "-", _end_time > 0 ? TimeUtil.FormatTime((int)(_end_time - Time.realtimeSinceStartup), 0, false) : "00:00");
            // Once the end time passes, the countdown stops, and the title keeps its last text.
            if (_last_time >= _end_time)
            {
                _end_time = -1;
                _last_time = 0;
            }
        }
    }
}
