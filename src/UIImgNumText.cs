/*
 * Shows a non-negative integer as a row of digit images. setStyle loads ten sprites, named by the
 * prefix followed by 0 to 9, from the atlas and marks the style as changed. Assigning value then
 * redraws the number through the private Update, which reuses or creates one child Image per
 * digit, hides unused children and spaces them by align and gap. The class is not a MonoBehaviour,
 * so its Update runs only from the value setter.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIImgNumText
{
    public int gap;
    public int align;                                       // 0:middle 1:left 2:right 
    /// <summary>
    /// A fixed length pads with leading zeros, so 5 with a fixed length of 3 shows 005.
    /// </summary>
    public int fixed_bit;                                   // 0:变长模式 >0: 固定长度
    public string atlas_name;
    public string sprite_prefix;
    public RectTransform transform = null;
    public GameObject gameObject = null;

    private Sprite[] _sprite_list = null;
    private bool _style_updated = false;
    /// <summary>
    /// -1 marks that nothing has been drawn. The setter rejects negative numbers, so this value is
    /// never drawn.
    /// </summary>
    private int _value = -1;
    private List<Image> _all_bit_list = new List<Image>();

    /// <summary>
    /// If name or atlas is empty, setStyle returns before loading anything, so no digits can be
    /// drawn until a later setStyle call succeeds.
    /// </summary>
    public UIImgNumText(Transform parent, string name = null, string atlas = null, int align = 0, int gap = 0, Vector2 pos = default(Vector2), int fixed_bit = 0)
    {
        gameObject = new GameObject("UIImgNumText");
        transform = gameObject.AddComponent<RectTransform>();
        ((RectTransform)transform).sizeDelta = new Vector2(30, 30);

        if (parent != null)
        {
            transform.SetParent(parent, false);
            transform.localScale = Vector3.one;
        }

        setStyle(name, atlas, align, gap, pos, fixed_bit);
    }

    /// <summary>
    /// The format is passed as the sprite prefix and the folder as the atlas. Size overrides the
    /// 30x30 default only when both width and height are positive.
    /// </summary>
    public UIImgNumText(Transform content, string resPathFormat, string folderName, int width, int height)
        : this(content, resPathFormat, folderName)
    {
        if (width > 0 && height > 0) transform.sizeDelta = new Vector2(width, height);
    }

    public int value
    {
        get
        {
            return _value;
        }

        set
        {
            if (value < 0)
            {
                return;
            }

            // Setting the same value redraws only after a style change, so the new sprites and
            // layout are applied.
            if (_value != value || _style_updated)
            {
                _value = value;
                Update();
            }
        }
    }

    public bool isCountDown { get; set; }

    public void Show(bool isShow = true)
    {
        gameObject.TrySetActive(isShow);
    }

    public void setStyle(string name = null, string atlas = null, int align = 0, int gap = 0, Vector2 pos = default(Vector2), int fixed_bit = 0)
    {
        if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(atlas))
        {
            return;
        }

        transform.anchoredPosition = pos;
        string oldSpriteName = sprite_prefix;
        string oldAtlasName = atlas_name;
        sprite_prefix = string.IsNullOrEmpty(name) ? sprite_prefix : name;
        atlas_name = string.IsNullOrEmpty(atlas) ? atlas_name : atlas;
        this.align = align;
        this.gap = gap;
        this.fixed_bit = fixed_bit;
        // Sprites are reloaded only on the first load or when the prefix or atlas changes.
        if (sprite_prefix != oldSpriteName || atlas_name != oldAtlasName || this._sprite_list == null)
        {
            this._sprite_list = new Sprite[10];
            for (int i = 0; i < _sprite_list.Length; ++i)
            {
                _sprite_list[i] = ResourceManager.LoadSprite(atlas_name, sprite_prefix + i);
            }
        }

        _style_updated = true;
    }

    private void Update()
    {
        _style_updated = false;
        if (string.IsNullOrEmpty(atlas_name) || string.IsNullOrEmpty(sprite_prefix))
        {
            return;
        }
        //检索有没有UIImage对象,没有需要创建
        string _value_str = value.ToString();
        int c = _all_bit_list.Count;
        // The fixed length is a minimum. Value 5 with fixed_bit 3 uses 3 digits, while 1234 with
        // fixed_bit 3 still uses 4.
        int _bit_num = Mathf.Max(_value_str.Length, fixed_bit);
        Image t_image;
        for (int i = 0; i < _bit_num; ++i)
        {
            t_image = i >= c ? null : _all_bit_list[i];
            if (t_image == null)
            {
                t_image = (new GameObject("bit_" + i)).AddComponent<Image>();
                t_image.rectTransform.SetParent(transform, false);
                t_image.rectTransform.localScale = Vector3.one;
                _all_bit_list.Add(t_image);
            }
            t_image.gameObject.TrySetActive(true);

            // Leading slots receive a 0. With 3 digits and the text "5", slots 0 and 1 show 0 and
            // slot 2 reads the text at index 2 - 3 + 1 = 0.
            int t_num = i < _bit_num - _value_str.Length ? 0 : int.Parse(_value_str[i - _bit_num + _value_str.Length].ToString());
            t_image.SetSprite(_sprite_list[t_num]);
            t_image.SetNativeSize();
        }

        //更新剩余对象状态
        c = _all_bit_list.Count;
        for (int j = _bit_num; j < c; ++j)
        {
            _all_bit_list[j].gameObject.TrySetActive(false);
        }

        //坐标更新
        float _size_x = _all_bit_list[0].rectTransform.sizeDelta.x + gap;
        Vector2 _pos = Vector2.zero;
        // With 3 digits and a step of 22, middle alignment starts at -22 (giving -22, 0, 22),
        // right alignment starts at -44, and left or any other alignment starts at 0.
        if (align == 0)
        {
            _pos.x = -_size_x * (_bit_num - 1) / 2;
        }
        else if (align == 2)
        {
            _pos.x = -_size_x * (_bit_num - 1);
        }

        for (int i = 0; i < _bit_num; ++i)
        {
            _all_bit_list[i].rectTransform.anchoredPosition = _pos;
            _pos.x += _size_x;
        }
    }
}
