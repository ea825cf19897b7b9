/*
 * Item renderer for a player's camp level bonus in battle: camp icon, level text, a fill bar, and
 * the summed buff bonus. Camp 3 is shown as zombie with an HP bonus, and any other camp as human
 * with a damage percentage. Null data resets the view to a level-0 human, and Awake applies that
 * reset first.
 */
using UnityEngine;
using UnityEngine.UI;

class BattleAddInfoRender : ItemRender
{
    /// <summary>
    /// Last level shown, used to pop a tip only when the level rises. Null data resets it to 0, so
    /// the first data with a level above 0 also triggers the tip.
    /// </summary>
    private int _level = 0;

    private Image _avatar_img;
    private Text _lv_txt;
    private Image _value_img;
    private Text _desc_txt;

    public override void Awake()
    {
        _avatar_img = transform.Find("avatar_img").GetComponent<Image>();
        _lv_txt = transform.Find("lv_txt").GetComponent<Text>();
        _value_img = transform.Find("value_img").GetComponent<Image>();
        _desc_txt = transform.Find("desc_txt").GetComponent<Text>();
        OnSetData(null);
    }

    protected override void OnSetData(object data)
    {
        PlayerServerData serverData = data as PlayerServerData;
        if (serverData != null)
        {
            if (serverData.fight_level > _level)
            {
                TipsManager.Instance.showTips(serverData.camp == 3 ? "Повышение уровня зомби, бонус HP" : "Повышение уровня людей, бонус урона", default(Vector4), default(Vector2), 3);
            }
            _level = serverData.fight_level;
            _avatar_img.SetSprite(ResourceManager.LoadSprite("Battle", serverData.camp == 3 ? "camp_zombie" : "camp_human"), "");
            _lv_txt.text = string.Format("{0} ур", _level);
            // Zombie level 3 gives a fill of 0.6 and human level 3 gives 0.3. The bar is full at
            // zombie level 5 or human level 10.
            _value_img.fillAmount = (serverData.camp == 3 ? 0.2f : 0.1f) * serverData.fight_level;

            ConfigBuff buffConfig = ConfigManager.GetConfig<ConfigBuff>();
            int maxHp = 0;
            float damageRate = 0;
            // A null buff_list is skipped by the loop condition, and buff ids with no config line
            // add nothing.
            for (int i = 0; serverData.buff_list != null && i < serverData.buff_list.Length; i++)
            {
                TDBuffInfo buff = buffConfig.GetLine(serverData.buff_list[i].buff_id);
                if (buff != null)
                {
                    maxHp += buff.MaxHP;
                    damageRate += buff.DamageRate;
                }
            }
            if (serverData.camp == 3)
            {
                _desc_txt.text = string.Format("Здоровье +{0}", maxHp);
            }
            else
            {
                // DamageRate is summed as a fraction, so a total of 0.15 displays as "Урон +15%".
                _desc_txt.text = string.Format("Урон +{0}%", damageRate * 100f);
            }
        }
        else
        {
            _level = 0;
            _avatar_img.SetSprite(ResourceManager.LoadSprite("Battle", "camp_human"), "");
            _lv_txt.text = string.Format("{0} ур", 0);
            _value_img.fillAmount = 0f;
            _desc_txt.text = "";
        }
    }
}
