/*
 * Draws one campaign stage marker on the map from a ConfigStageLine, hiding the marker when the
 * data is missing or of another type. Awake must run first, because it caches the child widgets
 * and the starting scale and position of each reward icon and count. OnSetData compares the stage
 * id with the player's progress in PlayerSystem.roleData.stage to pick the status sprite and which
 * reward to show. Stages already reached show their repeat reward, and the single next stage shows
 * its first-clear reward. The description panel then lays out up to three reward icons from left
 * to right.
 */
using UnityEngine;
using UnityEngine.UI;

//功勋殿主线场景渲染
internal class PVEMissionItemRender : ItemRender
{
    private ConfigStageLine _data;
    /// <summary>
    /// Read by the interactive property, which reports true once 3 seconds of real time have passed
    /// since this stamp; setting it to true stores 0, so it unlocks as soon as the app has run 3 s,
    /// and setting it to false blocks it for the next 3 s.
    /// </summary>
    private float _last_interactive_time = 0F;
    private int _style = 0;

    private Transform _desc_canvas;
    private Image _desc_bg;
    private Image _avatar_img;
    private Image _title_txt;
    private Text _desc_txt;
    private Image[] _reward_imgs;
    /// <summary>
    /// These three arrays are filled in Awake from the prefab layout and are used to restore a
    /// slot's look when it shows the gold icon.
    /// </summary>
    private Vector3[] _reward_img_scales;
    private Vector3[] _reward_cnt_scales;
    private Vector3[] _reward_cnt_pos;

    public bool interactive
    {
        get
        {
            return Time.realtimeSinceStartup - _last_interactive_time >= 3F;
        }
        set
        {
            _last_interactive_time = value ? 0F : Time.realtimeSinceStartup;
        }
    }

    public ConfigStageLine Data
    {
        get
        {
            return _data;
        }
    }

    public override void Awake()
    {
        _avatar_img = transform.GetComponent<Image>();
        _desc_canvas = transform.Find("desc_canvas");
        _desc_bg = transform.Find("desc_canvas/desc_bg").GetComponent<Image>();
        _title_txt = transform.Find("desc_canvas/title_txt").GetComponent<Image>();
        _desc_txt = transform.Find("desc_canvas/desc_txt").GetComponent<Text>();
        // The reward area has exactly three slots, and every loop below is sized by this array.
        _reward_imgs = new Image[3]
        {
            transform.Find("desc_canvas/reward_img_0").GetComponent<Image>(),
            transform.Find("desc_canvas/reward_img_1").GetComponent<Image>(),
            transform.Find("desc_canvas/reward_img_2").GetComponent<Image>(),
        };
        _reward_img_scales = new Vector3[_reward_imgs.Length];
        _reward_cnt_scales = new Vector3[_reward_imgs.Length];
        _reward_cnt_pos = new Vector3[_reward_imgs.Length];
        for (int i = 0; i < _reward_imgs.Length; i++)
        {
            // Passing true also finds the count text when it is inactive in the prefab, so the
            // stored scale and position never depend on its active state.
            var cnt = _reward_imgs[i].GetComponentInChildren<Text>(true);
            _reward_img_scales[i] = _reward_imgs[i].transform.localScale;
            _reward_cnt_scales[i] = cnt.transform.localScale;
            _reward_cnt_pos[i] = cnt.transform.localPosition;
        }
    }

    protected override void OnSetData(object data)
    {
        _data = data as ConfigStageLine;
        if (_data == null)
        {
            gameObject.TrySetActive(false);
            return;
        }
        else
        {
            gameObject.TrySetActive(true);
        }
        transform.localPosition = new Vector3(_data.Pos.x, _data.Pos.y);

        // Takes the last two digits of the stage id minus one and pads it for the title sprite:
        // StageId 205 gives 4, so "mission_name_040"; StageId 112 gives 11, so "mission_name_110".
        int mission_id = _data.StageId % 100 - 1;
        ConfigRewardLine reward_line = null;
        // Stages up to the player's stage use RewardID, and their panel is always shown with empty
        // text. Later stages use FirstRewardID, and only stage + 1 shows its panel.
        if (_data.StageId <= PlayerSystem.roleData.stage)
        {
            _avatar_img.SetSprite(ResourceManager.LoadSprite("PVE", "mission_status_1"));
            _avatar_img.SetNativeSize();
            _title_txt.SetSprite(ResourceManager.LoadSprite("PVE", "mission_name_" + (mission_id < 10 ? "0" : "") + mission_id + "0"));
            reward_line = ConfigManager.GetConfig<ConfigReward>().GetLine(_data.RewardID);
            _desc_canvas.gameObject.TrySetActive(true);
            _desc_txt.text = "";
        }
        else
        {
            // The next playable stage gets "mission_status_2", and any stage beyond it gets
            // "mission_status_0".
            _avatar_img.SetSprite(ResourceManager.LoadSprite("PVE", _data.StageId == PlayerSystem.roleData.stage + 1 ? "mission_status_2" : "mission_status_0"));
            _avatar_img.SetNativeSize();
            _title_txt.SetSprite(ResourceManager.LoadSprite("PVE", "mission_name_" + (mission_id < 10 ? "0" : "") + mission_id + "0"));
            reward_line = ConfigManager.GetConfig<ConfigReward>().GetLine(_data.FirstRewardID);
            _desc_canvas.gameObject.TrySetActive(_data.StageId == PlayerSystem.roleData.stage + 1);
            _desc_txt.text = "Награда за прохождение";
        }

        if (_desc_canvas.gameObject.activeSelf)
        {
            updateStyles(reward_line);
            _desc_bg.gameObject.TrySetActive(true);
            _desc_txt.gameObject.TrySetActive(true);

            // Icons are placed left to right from a running x. If the text's preferred width is
            // 100, the first icon sits at 120; a count 30 wide then puts the next icon at 170.
            var width = 20F + _desc_txt.preferredWidth;
            for (int j = 0; j < _reward_imgs.Length; j++)
            {
                var _reward_img = _reward_imgs[j];
                // Slots past the end of the reward list are hidden, and so are all three slots
                // when no reward line was found.
                if (reward_line != null && j < reward_line.ItemList.Length)
                {
                    _reward_img.gameObject.TrySetActive(true);
                    var item = reward_line.ItemList[j];
                    var icon_name = GetItemIcon(item.ID);
                    _reward_img.SetSprite(ResourceManager.LoadSprite("Common", icon_name));
                    _reward_img.SetNativeSize();
                    var _reward_cnt = _reward_img.GetComponentInChildren<Text>();
                    _reward_cnt.text = item.cnt.ToString();

                    var local_pos = _reward_img.rectTransform.localPosition;
                    local_pos.x = width;
                    _reward_img.rectTransform.localPosition = local_pos;
                    width += 20F + _reward_cnt.preferredWidth;

                    // Non-gold icons shrink to 0.3, and their count is scaled by 10/3 so that 0.3
                    // × 10/3 = 1 keeps the text at normal size. The gold icon gets back the layout
                    // saved in Awake.
                    if (icon_name != "gold")
                    {
                        _reward_img.transform.localScale = new Vector3(0.3f, 0.3f);
                        _reward_cnt.transform.localScale = new Vector3(10 / 3f, 10 / 3f);
                        _reward_cnt.transform.localPosition = new Vector3(90, -1);
                    }
                    else
                    {
                        _reward_img.transform.localScale = _reward_img_scales[j];
                        _reward_cnt.transform.localScale = _reward_cnt_scales[j];
                        _reward_cnt.transform.localPosition = _reward_cnt_pos[j];
                    }
                }
                else
                {
                    _reward_img.gameObject.TrySetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// With no reward, the background keeps a fixed small size and the panel a fixed offset. With a
    /// reward, the background widens by 0.25 for each item after the first: 1 item gives 1.0, and 3
    /// items give 1.5.
    /// </summary>
    private void updateStyles(ConfigRewardLine rewardData)
    {
        var desc_bg_scale = new Vector3(0.7f, 0.56f, 1F);
        var desc_bg_pos = new Vector3(-55f, -29F, 0F);
        if (rewardData != null)
        {
            desc_bg_scale.Set(1f + 0.25f * (rewardData.ItemList.Length - 1), 1f, 1f);
            desc_bg_pos.Set(-67F, -42F, 0F);
        }
        _desc_bg.transform.localScale = desc_bg_scale;
        // The position goes on the whole description canvas, while the scale above goes only on
        // its background.
        _desc_canvas.transform.localPosition = desc_bg_pos;
    }

    /// <summary>
    /// Looks up the item's icon name in ConfigItemOther. OnSetData loads it from the "Common" atlas
    /// and checks it against "gold" to choose the layout.
    /// </summary>
    private string GetItemIcon(int id)
    {
        ConfigItemOther config_items = ConfigManager.GetConfig<ConfigItemOther>();
        string icon = config_items.GetLine(id).Icon;
        return icon;
    }
}
