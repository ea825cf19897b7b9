/*
 * Shows a two-camp scoreboard for a weapon-step mode: each camp's kills and score, fill bars
 * toward the current step's kill target, the step's reward, its weapon restriction and a
 * countdown. Awake caches the "king_camp" rule line, a weapon-type table and the child widgets.
 * updateData reads everything from the battle model and the per-step config each time it is
 * called, and nothing in this class calls it. setCD arms the countdown, and Update redraws it once
 * per real second.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

internal class BattleTeamGunRoutePanel : MonoBehaviour
{

    ConfigGameRuleLine _rule;
    /// <summary>
    /// Maps the weapon type number from the step config to a pair: the display name at index 0 and
    /// the sprite name in the "Weapon" group at index 1.
    /// </summary>
    Dictionary<int, string[]> _weapon_type_config;

    /// <summary>
    /// Absolute realtimeSinceStartup at which the countdown ends; -1 means no countdown is running,
    /// so Update leaves cd_txt alone.
    /// </summary>
    float _end_time;
    /// <summary>
    /// Time of the last countdown redraw; resetting it to 0 makes the next Update redraw at once.
    /// </summary>
    float _last_time;

    Image _team_0_value;
    Image _team_1_value;
    Image _weapon_img;

    Text _cd_txt;
    Text _step_txt;

    UIImgNumText _reward_txt;

    UIImgNumText _kill_txt_0;
    UIImgNumText _kill_txt_1;

    UIImgNumText _score_txt_0;
    UIImgNumText _score_txt_1;

    void Awake()
    {
        // If the rule line is missing, _rule stays null and both updateData and Update do nothing.
        _rule = ConfigManager.GetConfig<ConfigGameRule>().GetLine("king_camp");
        _weapon_type_config = new Dictionary<int, string[]>()
        {
            { 1, new string[]{"Пистолет", "usp"} },
            { 2, new string[]{"Винтовка", "m4a1"} },
            { 3, new string[]{"Автомат", "mp5"} },
            { 4, new string[]{"Дробовик", "spas12"} },
            { 5, new string[]{"Пулемет", "m249"} },
            { 6, new string[]{"Снайперская винтовка", "awp"} },
            { 7, new string[]{"Гранаты/Ближний бой", "grenade_melee"} },
            { 8, new string[]{"Граната", "grenade"} },
        };

        _team_0_value = gameObject.transform.Find("team_0_value").GetComponent<Image>();
        _team_1_value = gameObject.transform.Find("team_1_value").GetComponent<Image>();
        _weapon_img = gameObject.transform.Find("weapon_img").GetComponent<Image>();

        _cd_txt = gameObject.transform.Find("cd_txt").GetComponent<Text>();
        _step_txt = gameObject.transform.Find("step_txt").GetComponent<Text>();

        // Image-digit counters are built in code and placed by anchored position; the camp 0 and
        // camp 1 pairs mirror each other at x = ∓70 and ∓245.
        _reward_txt = new UIImgNumText(transform, "time", "Battle", 0, -8, Vector2.zero);
        _reward_txt.transform.anchoredPosition = new Vector2(0, -20);

        _kill_txt_0 = new UIImgNumText(transform, "mode", "Battle", 2, -6, Vector2.zero);
        _kill_txt_0.transform.anchoredPosition = new Vector2(-70, -11);

        _kill_txt_1 = new UIImgNumText(transform, "mode", "Battle", 1, -6, Vector2.zero);
        _kill_txt_1.transform.anchoredPosition = new Vector2(70, -11);

        _score_txt_0 = new UIImgNumText(transform, "time", "Battle", 2, -6, Vector2.zero);
        _score_txt_0.transform.anchoredPosition = new Vector2(-245, -45);

        _score_txt_1 = new UIImgNumText(transform, "time", "Battle", 1, -6, Vector2.zero);
        _score_txt_1.transform.anchoredPosition = new Vector2(245, -45);
    }

    public void setCD(float value)
    {
        // A negative value cancels the countdown; e.g. setCD(90) at realtime 100 gives _end_time
        // 190.
        _end_time = value < 0 ? -1 : Time.realtimeSinceStartup + value;
        _last_time = 0;
    }

    public void updateData()
    {
        SBattleInfo battleInfo = Singleton<PlayerBattleModel>.Instance.battle_info;
        if (_rule != null && battleInfo != null)
        {
            // Needs at least two camps and a player in the first camp, because the current step
            // sequence is read only from that first player.
            if (battleInfo.camps != null && battleInfo.camps.Count >= 2 && battleInfo.camps[0].players.Count > 0)
            {
                int seq = battleInfo.camps[0].players[0].king_weapon_seq;
                _kill_txt_0.value = battleInfo.camps[0].king_camp_cur_kill;
                _kill_txt_1.value = battleInfo.camps[1].king_camp_cur_kill;
                _score_txt_0.value = battleInfo.camps[0].king_camp_score;
                _score_txt_1.value = battleInfo.camps[1].king_camp_score;

                TDGunKingRule config = ConfigManager.GetConfig<ConfigKing>().GetLine(seq);
                if (config != null)
                {
                    _reward_txt.value = config.CampScore;
                    // Fill is current kills over the step's needed kills; e.g. 3 of 10 gives 0.3.
                    _team_0_value.fillAmount = (float)battleInfo.camps[0].king_camp_cur_kill / (float)config.CampNeedKill;
                    _team_1_value.fillAmount = (float)battleInfo.camps[1].king_camp_cur_kill / (float)config.CampNeedKill;
                }
                else
                {
                    _reward_txt.value = 0;
                    _team_0_value.fillAmount = 0;
                    _team_1_value.fillAmount = 0;
                }

                string[] config_weapon = null;
                // Without a step config, weapon type 1 is used; an unknown type leaves
                // config_weapon null and takes the branch that hides the image.
                _weapon_type_config.TryGetValue(config != null ? config.WeaponTypeInt : 1, out config_weapon);
                if (config_weapon != null && config_weapon.Length > 0)
                {
                    _step_txt.text = "Ограничения оружия:" + config_weapon[0];
                    _weapon_img.enabled = true;
                    _weapon_img.SetSprite(ResourceManager.LoadSprite("Weapon", config_weapon[1]));
                }
                else
                {
                    _step_txt.text = "Ограничения оружия: -";
                    _weapon_img.SetSprite(null);
                    _weapon_img.enabled = false;
                }
            }
        }
    }

    private void Update()
    {
        // Skips all work without a rule or while no countdown is running.
        if (_rule == null || _end_time == -1) return;

        // Redraws at most once per real second; because _last_time starts at 0, the first check
        // after setCD always passes.
        if (Time.realtimeSinceStartup - _last_time >= 1)
        {
            _last_time = Time.realtimeSinceStartup;
            // Shows whole seconds left, truncated; a non-positive _end_time shows "00:00".
            _cd_txt.text = _end_time > 0 ? TimeUtil.FormatTime((int)(_end_time - Time.realtimeSinceStartup), 3U, false) : "00:00";
            // When the end time is reached the countdown disarms, so the last text drawn stays on
            // screen.
            if (_last_time >= _end_time)
            {
                _end_time = -1;
                _last_time = 0;
            }
        }
    }

}
