/*
 * Shows one player buff in a list row: OnSetData reads the buff's config line for icon, name and
 * description, then WakeupTimer shows the remaining time and, while time remains and the row is
 * active, re-invokes itself once per second.
 */
using UnityEngine;
using UnityEngine.UI;

class BuffListItemRender : ItemRender {
    toc_player_buff_list.buff _data;
    public Image item_img;
    public Text name_txt;
    public Text time_txt;
    public Text desc_txt;

    public override void Awake() {
        item_img = transform.Find("item_img").GetComponent<Image>();
        name_txt = transform.Find("name_txt").GetComponent<Text>();
        time_txt = transform.Find("time_txt").GetComponent<Text>();
        desc_txt = transform.Find("desc_txt").GetComponent<Text>();
    }

    protected override void OnSetData(object data) {
        _data = data as toc_player_buff_list.buff;
        if (_data == null) return;

        TDBuffInfo info = ConfigManager.GetConfig<ConfigBuff>().GetLine(_data.buff_id);
        if (info != null) {
            ExtendFuncHelper.SetSprite(item_img, ResourceManager.LoadSprite("Hall", "buff_icon_" + info.IconValue), "");
            item_img.SetNativeSize();
            name_txt.text = info.Name;
            desc_txt.text = info.Desc;
        }
        else {
            // An unknown buff_id clears the icon and shows fixed placeholder texts.
            ExtendFuncHelper.SetSprite(item_img, null, "");
            item_img.SetNativeSize();
            name_txt.text = "Имя не настроено";
            desc_txt.text = "Описание не настроено";
        }

        WakeupTimer();
    }

    private void WakeupTimer() {
        if (!isActiveAndEnabled) {
            CancelInvoke();
            return;
        }

        // time_limit is an absolute timestamp: limit 1000 at now 940 shows 60.
        int time = (_data != null ? _data.time_limit - TimeUtil.GetNowTimeStamp() : 0);
        // The IsInvoking checks keep repeated calls from starting a second repetition and stop it
        // once time reaches zero.
        if (IsInvoking() && time <= 0)
            CancelInvoke("WakeupTimer");
        else if (!IsInvoking() && time > 0)
            InvokeRepeating("WakeupTimer", 1, 1);

        time_txt.text = TimeUtil.FormatTime(time, 0, false);
    }

    void OnDisable() {
        CancelInvoke();
    }
}
