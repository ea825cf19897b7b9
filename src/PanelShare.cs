/*
 * Drives a two-tab share panel. The main tab shows the share link, a QR code with a selectable
 * avatar over it, and cash-gain totals. The shop tab lists shop-type-1 mall items drawn by
 * ShareShopItemRender. Init looks up the widgets and InitEvent wires the buttons; OnShow then
 * resets the panel each time it opens, picks the tab from its first parameter, and requests
 * purchase records and share data. Server replies come back through the Toc_ handlers and the
 * share-data event, which fill the link, cash, gain counters and the per-item purchase counts that
 * item renders read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

internal class PanelShare : BasePanel
{
    public Transform main_frame;
    public Text desc_txt;
    public Text value_txt;
    public Text total_value_txt;
    public Text sharelink_txt;
    public Image qcode_img;
    public Text cash_txt;
    public Button share_btn;

    public Transform shop_frame;
    public DataGrid item_list;

    public Transform pop_frame;
    public Transform supplement_win;
    public InputField name_txt;

    /// <summary>
    /// Frame now on screen, null until OnSwitchView first runs after OnShow; it lets OnSwitchView
    /// skip a switch to the same tab, and lets purchase replies refresh the shop list only while
    /// that tab is visible.
    /// </summary>
    private Transform _current_view;
    /// <summary>
    /// Index into _qcode_avatar_ary, kept within [0, length) by OnChangeQCodeAvatar and reset to 0
    /// on every OnShow.
    /// </summary>
    private int _qcode_avatar_index;
    /// <summary>
    /// Avatar sprite names taken from a semicolon-separated config value, so "a;b;c" gives three
    /// entries.
    /// </summary>
    private string[] _qcode_avatar_ary;

    private TextEditor _editor;

    /// <summary>
    /// Maps a mall line ID to the amount already bought; rebuilt from each purchase-record reply
    /// and read by ShareShopItemRender through MallAmoutDic.
    /// </summary>
    private Dictionary<int, int> _mallAmoutDic;
    public Dictionary<int, int> MallAmoutDic
    { get { return this._mallAmoutDic; } }
    
    public PanelShare()
    {
        SetPanelPrefabPath("UI/Activity/PanelShare");

        AddPreLoadRes("Atlas/ShareAvatar", EResType.Atlas);
        AddPreLoadRes("Atlas/Event", EResType.Atlas);
        AddPreLoadRes("UI/Activity/PanelShare", EResType.UI);
    }

    public override void Init()
    {
        this._editor = new TextEditor();
        // String.Split always returns at least one element, so an empty config value yields one
        // empty name; SetupQCodeAvatar checks for that with IsNullOrEmpty.
        this._qcode_avatar_ary = ConfigManager.GetConfig<ConfigMisc>().GetLine("qcode_share_avatar").ValueStr.Split(';');
        this.cash_txt = this.m_tran.Find("cash_txt/Text").GetComponent<Text>();
        this._mallAmoutDic = new Dictionary<int, int>();
        // main frame
        this.main_frame = this.m_tran.Find("main_frame");
        this.desc_txt = this.main_frame.Find("desc_txt").GetComponent<Text>();
        this.value_txt = this.main_frame.Find("value_txt").GetComponent<Text>();
        this.total_value_txt = this.main_frame.Find("total_value_txt").GetComponent<Text>();
        this.sharelink_txt = this.main_frame.Find("sharelink_txt").GetComponent<Text>();
        this.qcode_img = this.main_frame.Find("qcode_img").GetComponent<Image>();
        this.share_btn = this.main_frame.Find("share_btn").GetComponent<Button>();

        // shop frmae
        this.shop_frame = this.m_tran.Find("shop_frame");
        // The grid is attached at runtime; with autoSelectFirst off, filling the list does not
        // select an item by itself.
        this.item_list = this.shop_frame.Find("item_list/content").gameObject.AddComponent<DataGrid>();
        this.item_list.autoSelectFirst = false;
        this.item_list.SetItemRender(this.shop_frame.Find("item_list/Render").gameObject, typeof(ShareShopItemRender));

        // pop frame
        this.pop_frame = this.m_tran.Find("pop_frame");
        this.supplement_win = this.pop_frame.Find("supplement_win");
        this.name_txt = this.supplement_win.Find("name_txt").GetComponent<InputField>();
        this.name_txt.gameObject.AddComponent<InputFieldFix>();

        // Stays hidden until OnShow decides from the server flag and the platform.
        ExtendFuncHelper.TrySetActive(this.share_btn.gameObject, false);
    }

    public override void InitEvent()
    {
        // tabbar
        UGUIClickHandler.Get(this.m_tran.Find("tab_bar/btn_0")).onPointerClick += this.OnSwitchView;
        UGUIClickHandler.Get(this.m_tran.Find("tab_bar/btn_1")).onPointerClick += this.OnSwitchView;

        UGUIClickHandler.Get(this.share_btn.gameObject).onPointerClick += this.OnShareCash;
        UGUIClickHandler.Get(this.main_frame.Find("link_btn")).onPointerClick += (GameObject target, PointerEventData eventData) => {
            SdkManager.CopyToClipBoard(this.sharelink_txt.text.Trim());
        };
        // Previous and next share one handler, which steps the avatar index by -1 or +1 depending
        // on the button name.
        UGUIClickHandler.Get(this.main_frame.Find("pre_btn")).onPointerClick += this.OnChangeQCodeAvatar;
        UGUIClickHandler.Get(this.main_frame.Find("next_btn")).onPointerClick += this.OnChangeQCodeAvatar;
        UGUIClickHandler.Get(this.main_frame.Find("save_btn")).onPointerClick += this.OnSaveQCodeImg;

        this.item_list.onItemSelected = this.OnShareShopItemClick;

        UGUIClickHandler.Get(this.supplement_win.Find("ok_btn")).onPointerClick += this.OnSupplementShareReward;
        UGUIClickHandler.Get(this.supplement_win.Find("btnClose")).onPointerClick += (GameObject target, PointerEventData evt) => {
            ExtendFuncHelper.TrySetActive(this.pop_frame.gameObject, false);
        };

        // 刷新自己
        this.AddEventListener("proxy_event_share_data_updated", this.OnShareDataUpdated);
    }

    private void OnUpdatePlayerInfo()
    {
        this.cash_txt.text = PlayerSystem.roleData.cash.ToString();
    }

    private void OnShareDataUpdated()
    {
        this.sharelink_txt.text = Singleton<EventModel>.Instance.share_url;
        if (Driver.isMobilePlatform)
        {
            // The download coroutine runs on Driver.singleton, not on the panel itself.
            Driver.singleton.StartCoroutine(this.OnUpdateQCodeImage());
        }
    }

    /// <summary>
    /// A null target, or any name other than btn_1, selects the main frame. Work is done only when
    /// the frame changes: the popup is closed, the old frame hidden, the new one shown, the cash
    /// refreshed, and the shop list reloaded if the shop was chosen. Right after OnShow the old
    /// frame is null, so only the activation happens.
    /// </summary>
    private void OnSwitchView(GameObject target, PointerEventData eventData)
    {
        var orgView = this._current_view;
        if (target != null && target.name == "btn_1")
            this._current_view = this.shop_frame;
        else
            this._current_view = this.main_frame;

        if (this._current_view != orgView)
        {
            ExtendFuncHelper.TrySetActive(this.pop_frame.gameObject, false);
            if (orgView != null)
                ExtendFuncHelper.TrySetActive(orgView.gameObject, false);
            ExtendFuncHelper.TrySetActive(this._current_view.gameObject, true);

            this.cash_txt.text = PlayerSystem.roleData.cash.ToString();
            if (this._current_view == this.shop_frame)
                this.item_list.Data = ItemDataManager.GetMallItemsByShopType(1);
        }
    }

    /// <summary>
    /// Builds a texture the size of the QR sprite, copies the QR pixels into it, stamps the avatar
    /// over the centre, encodes the result as PNG, writes it under SdRootPath and hands the file to
    /// the SDK to save into the photo library.
    /// </summary>
    private void OnSaveQCodeImg(GameObject target, PointerEventData eventData)
    {
        if (this.qcode_img.sprite != null)
        {
            var sprite = this.qcode_img.sprite;
            var rect = sprite.rect;
            var tex = new Texture2D((int)rect.width, (int)sprite.rect.height);
            tex.SetPixels32(sprite.texture.GetPixels32());


            #region 橫置頭像
            sprite = this.qcode_img.transform.Find("avatar_img").GetComponent<Image>().sprite;

            float scaleFactor = 1f;
            Quaternion rotateFactor = Quaternion.Euler(Vector3.forward * 0f);
            Vector4 offset = new Vector4(tex.width / 2, tex.height / 2);
            for (int j = 0; j < sprite.rect.width; j++)
            {
                for (int i = 0; i < sprite.rect.height; i++)
                {
                    // The avatar may sit inside an atlas texture, so reads are offset by the
                    // sprite rect's x and y.
                    Color c = sprite.texture.GetPixel(j + (int)sprite.rect.x, i + (int)sprite.rect.y);
                    // Pixels with alpha at or below 0.2 are skipped, so the avatar's transparent
                    // edges leave the QR pixels untouched.
                    if (c.a > 0.2)
                    {
                        // Rotation is 0 and scale is 1, so the matrix is the identity and this
                        // only centres the avatar. For a 100x100 avatar on a 400x400 texture,
                        // pixel (0,0) lands at (150,150).
                        var rotatePosition = Matrix4x4.TRS(Vector3.zero, rotateFactor, Vector3.one * scaleFactor) * (Vector4)(new Vector2(j, i) - sprite.rect.size / 2) + offset;
                        var nx = Mathf.RoundToInt(rotatePosition.x);
                        var ny = Mathf.RoundToInt(rotatePosition.y);
                        tex.SetPixel(nx, ny, c);
                    }
                }
            }
            #endregion

            var bytes = tex.EncodeToPNG();
            // FileMode.Create overwrites the same file name on every save.
            var file = File.Open(UpdateWorker.SdRootPath + "custom_share_qcode.png", FileMode.Create);
            file.Write(bytes, 0, bytes.Length);
            file.Flush();
            file.Close();

            SdkManager.SaveFileToPhotoLib(UpdateWorker.SdRootPath + "custom_share_qcode.png");
        }
        else
        {
            UIManager.ShowTipPanel("QR-код не загружен");
        }
    }

    /// <summary>
    /// The step comes from the button name: pre_btn gives -1, any other button gives +1, and a null
    /// target gives 0, which just re-applies the current avatar. With three names, index 0 stepped
    /// back becomes -1 + 3 = 2, and index 2 stepped forward becomes 3 % 3 = 0.
    /// </summary>
    private void OnChangeQCodeAvatar(GameObject target, PointerEventData eventData)
    {
        if (this._qcode_avatar_ary != null && this._qcode_avatar_ary.Length > 0)
        {
            int index = target != null ? (target.name == "pre_btn" ? -1 : 1) : 0;
            this._qcode_avatar_index += index;
            if (this._qcode_avatar_index < 0)
                this._qcode_avatar_index += this._qcode_avatar_ary.Length;
            else
                this._qcode_avatar_index %= this._qcode_avatar_ary.Length;
            ExtendFuncHelper.SetSprite(this.qcode_img.transform.Find("avatar_img").GetComponent<Image>(),
                ResourceManager.LoadSprite("ShareAvatar", this._qcode_avatar_ary[this._qcode_avatar_index]));
            this.qcode_img.transform.Find("avatar_img").GetComponent<Image>().SetNativeSize();
        }
        else
        {
            // With no avatar names, the avatar image is cleared.
            ExtendFuncHelper.SetSprite(this.qcode_img.transform.Find("avatar_img").GetComponent<Image>(), null);
            this.qcode_img.transform.Find("avatar_img").GetComponent<Image>().SetNativeSize();
        }
    }

    /// <summary>
    /// Applies a loaded texture as the avatar only when its name matches the avatar currently
    /// selected; any other texture is ignored. The sprite pivot is the centre.
    /// </summary>
    private void SetupQCodeAvatar(Texture2D img)
    {
        var avatarname = this._qcode_avatar_ary != null && this._qcode_avatar_ary.Length > 0 ? this._qcode_avatar_ary[this._qcode_avatar_index] : null;
        if (string.IsNullOrEmpty(avatarname) || avatarname != img.name)
            return;
        var image = this.qcode_img.transform.Find("avatar_img").GetComponent<Image>();
        ExtendFuncHelper.SetSprite(image, Sprite.Create(img, new Rect(0f, 0f, img.width, img.height), Vector2.one / 2f));
        image.SetNativeSize();
    }

    private void OnShareCash(GameObject target, PointerEventData eventData)
    {
        SdkManager.GetShareData("mutiple", null); // 邀请礼包
    }

    // 商城转发物品
    private void OnShareShopItemClick(object renderData)
    {
        var data = renderData as ConfigMallLine;
        if (data != null)
        {
            // The render under the selection decides through CanBuy whether the item is still
            // under its purchase limit and not already owned; only then is PanelBuy popped with
            // the mall line.
            var itemRender = this.item_list.TargetGo.GetComponent<ShareShopItemRender>();
            if (itemRender != null && itemRender.CanBuy())
                UIManager.PopPanel<PanelBuy>(new object[] { data }, true, this, LayerType.POP, 0.75f);
        }
    }

    private void OnSupplementShareReward(GameObject target, PointerEventData eventData)
    {
        ExtendFuncHelper.TrySetActive(this.pop_frame.gameObject, false);
        var id = this.name_txt.text;
    }

    #region Callback
    /// <summary>
    /// All frames are hidden first, so the following OnSwitchView call, with _current_view reset to
    /// null, activates exactly one of them. The save button is shown only on mobile, where the QR
    /// image is downloaded. The share button appears only when the server flag is on and the
    /// platform is iOS; otherwise it stays hidden.
    /// </summary>
    public override void OnShow()
    {
        this._current_view = null;
        this._qcode_avatar_index = 0;
        this.m_tran.Find("tab_bar").GetComponent<ToggleGroup>().SetAllTogglesOff();
        this.m_tran.Find("tab_bar/btn_0").GetComponent<Toggle>().isOn = true;
        ExtendFuncHelper.TrySetActive(this.main_frame.gameObject, false);
        ExtendFuncHelper.TrySetActive(this.shop_frame.gameObject, false);
        ExtendFuncHelper.TrySetActive(this.pop_frame.gameObject, false);
        ExtendFuncHelper.TrySetActive(this.main_frame.Find("save_btn").gameObject, Driver.isMobilePlatform);

        // The reply arrives in Toc_player_mall_record and fills _mallAmoutDic.
        NetLayer.Send(new tos_player_mall_record()); // 发协议获取商城的商品数量
        if (GlobalConfig.serverValue.shareCash_open)
        {
            if (Driver.m_platform == EnumPlatform.ios)
                ExtendFuncHelper.TrySetActive(this.share_btn.gameObject, true);
        }
        else
        {
            ExtendFuncHelper.TrySetActive(this.share_btn.gameObject, false);
        }

        // 每次打开需要重新设置显示物品，因为商城会改变
        if (this.HasParams() && this.m_params[0].ToString() == "shop")
        {
            this.OnSwitchView(this.m_tran.Find("tab_bar/btn_1").gameObject, null);
            var toggle = this.m_tran.Find("tab_bar/btn_1").GetComponent<Toggle>();
            toggle.isOn = true;
            this.m_tran.Find("tab_bar").GetComponent<ToggleGroup>().NotifyToggleOn(toggle);
        }
        else
            this.OnSwitchView(null, null);

        // A null target means a step of 0, which shows the avatar at the freshly reset index 0.
        this.OnChangeQCodeAvatar(null, null);

        Singleton<EventModel>.Instance.TosGetShareData();
        SdkManager.GetShareData("", null);
    }

    public override void OnHide()
    {

    }

    // 购买物品成功 {物品的已购买数量}
    private void Toc_player_mall_record(toc_player_mall_record tocData)
    {
        // Cleared first, so any ID missing from the reply counts as nothing bought.
        this._mallAmoutDic.Clear();
        foreach (var record in tocData.p_record)
        {
            this._mallAmoutDic[record.mall_id] = record.amount;
        }
    }
    #endregion

    /* ##################################### Network ###################################### */
    private IEnumerator OnUpdateQCodeImage()
    {
        // Downloads the QR image from the share URL; on success it becomes the QR sprite, with a
        // centred pivot and native size.
        if (!this.IsOpen())
            yield return null;
        WWW loader = new WWW(Singleton<EventModel>.Instance.share_qcode_url);
        yield return loader;
        if (string.IsNullOrEmpty(loader.error))
        {
            ExtendFuncHelper.SetSprite(this.qcode_img, Sprite.Create(loader.texture, new Rect(0, 0, loader.texture.width, loader.texture.height), Vector2.one / 2f));
            this.qcode_img.SetNativeSize();
            loader.Dispose();
        }
    }

    /// <summary>
    /// LoadImage resizes the 1x1 texture to the decoded image's size, so the sprite rect built
    /// afterwards covers the whole image.
    /// </summary>
    public void SetQRCode(byte[] bytes)
    {
        var tex = new Texture2D(1, 1);
        tex.LoadImage(bytes);
        ExtendFuncHelper.SetSprite(this.qcode_img, Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.one / 2f));
        this.qcode_img.SetNativeSize();
    }

    public void SetShareLink(string url)
    {
        this.sharelink_txt.text = url;
    }

    private void Toc_player_attribute(CDict data)
    {
        // Any player attribute change refreshes the cash text.
        this.OnUpdatePlayerInfo();
    }

    private void Toc_player_buy_item(toc_player_buy_item data)
    {
        // The list is rebuilt so renders re-check their limits; when the shop is hidden,
        // OnSwitchView reloads it on the next switch.
        if (this._current_view == this.shop_frame)
            this.item_list.Data = ItemDataManager.GetMallItemsByShopType(1);
    }

    private void Toc_player_cash_gain_info(toc_player_cash_gain_info data)
    {
        // Today's gain is total_gain minus before_gain, so a total of 50 with 30 before shows 20.
        this.value_txt.text = "Сегодня получ." + (data.total_gain - data.before_gain);
        this.total_value_txt.text = "Всего получ." + data.total_gain;
    }

    public override void OnBack()
    {

    }

    public override void OnDestroy()
    {

    }

    public override void Update()
    {

    }
}
