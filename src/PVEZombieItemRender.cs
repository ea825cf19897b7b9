/*
 * Draws one survival-stage marker from a ConfigStageSurvivalLine, placed at the position in its
 * config. A stage counts as cleared when PanelZombiePass.stageStarInfo has its id, and as next
 * when its id is PanelZombiePass.stageId + 1. The description panel shows for cleared stages and
 * for the next stage. Its three slots hold star icons, one filled star per earned star. Awake
 * caches the child widgets and must run before OnSetData.
 */
using UnityEngine;
using UnityEngine.UI;

//鬼城场景渲染
internal class PVEZombieItemRender : ItemRender
{
    private ConfigStageSurvivalLine _data;
    private float _last_interactive_time = 0F;
    private int _style = 0;

    private Transform _desc_canvas;
    private Image _title_bg;
    private Image _desc_bg;
    private Image _avatar_img;
    private Image _title_txt;
    private Text _desc_txt;
    private Image[] _reward_imgs;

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

    public ConfigStageSurvivalLine Data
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
        _title_bg = transform.Find("desc_canvas/title_bg").GetComponent<Image>();
        _desc_bg = transform.Find("desc_canvas/desc_bg").GetComponent<Image>();
        _title_txt = transform.Find("desc_canvas/title_txt").GetComponent<Image>();
        _desc_txt = transform.Find("desc_canvas/desc_txt").GetComponent<Text>();
        _reward_imgs = new Image[3] 
        { 
            transform.Find("desc_canvas/reward_img_0").GetComponent<Image>(),
            transform.Find("desc_canvas/reward_img_1").GetComponent<Image>(),
            transform.Find("desc_canvas/reward_img_2").GetComponent<Image>(), 
        };
    }

    protected override void OnSetData(object data)
    {
        _data = data as ConfigStageSurvivalLine;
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

        ConfigRewardLine reward_line = null;
        // A stage with an entry in the star table counts as completed and always shows its
        // description panel.
        if (PanelZombiePass.stageStarInfo.ContainsKey(_data.StageId))
        {
            _avatar_img.SetSprite(ResourceManager.LoadSprite("PVE", "mission_status_1_zombie"));
            _title_txt.SetSprite(ResourceManager.LoadSprite("PVE", "zombie_room_name_" + _data.StageId));
            _desc_canvas.gameObject.TrySetActive(true);
            _desc_txt.text = "Награда";
        }
        else
        {
            // Only the stage right after PanelZombiePass.stageId gets the "next" sprite and a
            // visible panel. Stages further on get the locked sprite and no panel.
            _avatar_img.SetSprite(ResourceManager.LoadSprite("PVE", _data.StageId == PanelZombiePass.stageId + 1 ? "mission_status_2_zombie" : "mission_status_0"));
            _title_txt.SetSprite(ResourceManager.LoadSprite("PVE", "zombie_room_name_" + _data.StageId));
            _desc_canvas.gameObject.TrySetActive(_data.StageId == PanelZombiePass.stageId + 1);
            _desc_txt.text = "Награда за 1-е прохождение";
        }

        if (_desc_canvas.gameObject.activeSelf)
        {
            updateStyles(_data.DescStyle);
            // The description text shows only when a reward line with at least one item is
            // present.
            _desc_txt.gameObject.TrySetActive(reward_line != null && reward_line.ItemList.Length > 0);

            for (var i = 0; i < _reward_imgs.Length; i++)
            {
                // Uncleared stages use -1, so no slot passes i < starNum and all three show
                // "starbg". With 2 stars, slots 0 and 1 show "star" and slot 2 shows "starbg".
                int starNum;
                if (PanelZombiePass.stageStarInfo.ContainsKey(_data.StageId))
                {
                    starNum = PanelZombiePass.stageStarInfo[_data.StageId];
                }
                else
                {
                    starNum = -1;
                }
                var _reward_img = _reward_imgs[i];
                if (i < starNum)
                {
                    _reward_img.SetSprite(ResourceManager.LoadSprite("Common", "star"));
                }
                else
                {
                    _reward_img.SetSprite(ResourceManager.LoadSprite("Common", "starbg"));
                }
            }
        }
    }

    /// <summary>
    /// Caches the style and returns early when asked for the current one. A value of zero or less
    /// keeps the stored style but still places the canvas: with _style at 0, a call with -1 sets
    /// the position (35,-7), while a call with 0 changes nothing. Style 1 moves the canvas up to
    /// (40,72).
    /// </summary>
    private void updateStyles(int value = -1)
    {
        if (_style == value) return;
        _style = value > 0 ? value : _style;

        var desc_canvas_pos = new Vector3(35f, -7f, 0F);
        if (_style == 1)
        {
            desc_canvas_pos.Set(40f, 72f, 0F);
        }
        _desc_canvas.localPosition = desc_canvas_pos;
    }
}
