/*
 * List cell that draws one CDItemData as a quality frame, an icon, and optional name, count and
 * selection children. SetStyle picks the frame atlas, sprite prefix and sizing mode, and should be
 * called before data is set because OnSetData reads them. The selected property writes to the data
 * object and the selection image together.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// <para>道具渲染项</para>
/// </summary>
internal class UIItemRender : ItemRender
{
    private CDItemData _data;
    private string _frame_atlas_name = "Strengthen";
    private string _frame_sprite_prefix = "item_frame_";
    /// <summary>
    /// 0 sets the icon to its sprite's native size, 2 scales it down to fit the base height, and
    /// any other value leaves the size alone.
    /// </summary>
    private int _size_mode;
    private Image _frame_img;
    private Image _item_img;
    private float _item_base_height;

    private Text _name_txt;

    private Text _num_txt;

    private Image _selected_img;


    public override void Awake()
    {
        _frame_img = transform.Find("Frame").GetComponent<Image>();
        _item_img = transform.Find("Image").GetComponent<Image>();
        // Taken once from the prefab layout, so mode 2 always fits against this height, whatever
        // earlier sprites did.
        _item_base_height = _item_img.rectTransform.sizeDelta.y;
        Transform txtTrans = transform.Find("Text");
        if (txtTrans != null)
            _name_txt = txtTrans.GetComponent<Text>();
        txtTrans = transform.Find("Num");
        if (txtTrans != null)
            _num_txt = txtTrans.GetComponent<Text>();
        txtTrans = transform.Find("Selected");
        if (txtTrans != null)
            _selected_img = txtTrans.GetComponent<Image>();
    }

    /**
     * 初始样式 
     * @param atlas
     * @param prefix
     * @param size_mode
     * 
     */
    public void SetStyle(string atlas, string prefix, int size_mode = 0)
    {
        // Atlas and prefix change only as a pair, and only when both are non-empty; size_mode is
        // always taken.
        if (!string.IsNullOrEmpty(atlas) && !string.IsNullOrEmpty(prefix))
        {
            _frame_atlas_name = atlas;
            _frame_sprite_prefix = prefix;
        }
        _size_mode = size_mode;
    }

    /**道具数据**/

    public CDItemData data
    {
        get { return _data; }
    }

    /**
     *选中状态在data和界面ui同时设置 
     */

    public bool selected
    {
        get { return  _data != null && _data.selected; }
        set 
        {
            // With no data the setter does nothing, and the getter reports false.
            if (_data != null)
            {
                _data.selected = value;
                if (null != _selected_img && _selected_img.enabled != _data.selected)
                    _selected_img.enabled = _data.selected;
            }
        }
    }

    protected override void OnSetData(object data)
    {
        _data = data as CDItemData;

        if (null != _data && _data.info != null)
        {

            int quality = _data.GetQuality();
            // Quality 0 or less hides the frame; quality 3 loads prefix + 3, e.g. item_frame_3
            // from the default atlas.
            _frame_img.enabled = quality > 0;
            ExtendFuncHelper.SetSprite(_frame_img, 
                quality > 0 ? ResourceManager.LoadSprite(_frame_atlas_name, _frame_sprite_prefix + quality) : null);

            _item_img.enabled = true;
            ExtendFuncHelper.SetSprite(_item_img, ResourceManager.LoadSprite("Icon", _data.info.Icon));

            if (null != _data && _data.info is ConfigItemWeaponLine)
            {
                // Weapon-line items are tilted 15 degrees clockwise; other items are reset to 0,
                // so a cell given new data loses an earlier tilt.
                _item_img.transform.localEulerAngles = new Vector3(0, 0, -15f);
            }
            else
            {
                _item_img.transform.localEulerAngles = new Vector3(0, 0, 0f);
            }

            if (_size_mode == 0)
            {
                _item_img.SetNativeSize();
            }
            else if (_size_mode == 2 && _item_img.sprite != null)
            {
                // Base height 80 and a 100x160 sprite give ratio 0.5 and size 50x80; a 40x60
                // sprite gives min(1.33, 1) = 1 and stays 40x60, so icons are never enlarged.
                float scaleRatio = Mathf.Min(_item_base_height / _item_img.sprite.rect.height, 1);
                _item_img.rectTransform.sizeDelta = new Vector2( _item_img.sprite.rect.width * scaleRatio, _item_img.sprite.rect.height*scaleRatio);
            }
        }
        else
        {
            _frame_img.enabled = false;
            _item_img.enabled = false;
            ExtendFuncHelper.SetSprite(_item_img, null);
        }

        if (_name_txt != null)
        {
		
            if (_data != null && !string.IsNullOrEmpty(_data.overrideName))
            {
                _name_txt.text = _data.overrideName;

            }
            else if (_data != null && _data.info != null)
            {
                _name_txt.text = _data.info.DispName;
            }
            else
            {
                _name_txt.text = "";
            }
        }
        if (_num_txt != null)
        {
            // The count shows whenever data is set, even when info is null and the icon is hidden.
            _num_txt.text = _data != null ? "X" + _data.sdata.item_cnt : "";
        }
        if (_selected_img != null)
        {
            _selected_img.enabled = null != _data && _data.selected;
        }

    }

    
}
