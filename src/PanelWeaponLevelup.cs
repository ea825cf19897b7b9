/*
 * Shows a level-up popup that compares a weapon's stats before and after a strength level change.
 * OnShow needs at least two params, the new strength record and the old level; it fills the rows,
 * then plays an effect and a sound, and the close button hides the panel. For each of seven stats,
 * the old value is the base item stat plus the old level's bonus and the part and suit additions.
 * The new value adds the difference between the new and old level bonuses, with an arrow when the
 * new bonus is higher.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

internal class PanelWeaponLevelup : BasePanel
{
    private Text _name_txt;
    private Image _item_img;
    /// <summary>
    /// Eight rows, prop_txt_0 to prop_txt_7, each with Text0 (before) and Text1 (after) children.
    /// Row 0 shows the level and rows 1 to 7 show stats.
    /// </summary>
    private Transform[] _prop_txt_ary;

    public PanelWeaponLevelup()
      : base()
    {
        this.SetPanelPrefabPath("UI/Strengthen/PanelWeaponLevelup");
        this.AddPreLoadRes("Atlas/Strengthen", EResType.Atlas);
        this.AddPreLoadRes("Atlas/Icon", EResType.Atlas);
        this.AddPreLoadRes("UI/Strengthen/PanelWeaponLevelup", EResType.UI);
    }

    public override void Init()
    {
        this._name_txt = this.m_tran.Find("name_txt").GetComponent<Text>();
        this._item_img = this.m_tran.Find("item_img").GetComponent<Image>();
        this._prop_txt_ary = new Transform[8];
        for (int index = 0; index < this._prop_txt_ary.Length; ++index)
            this._prop_txt_ary[index] = this.m_tran.Find("prop_txt_" + index.ToString());
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(this.m_tran.Find("btnClose")).onPointerClick += new UGUIClickHandler.PointerEvetCallBackFunc(this.onClickPanelHandler);
    }

    private void onClickPanelHandler(GameObject target, PointerEventData eventData)
    {
        this.HidePanel();
    }

    public override void OnShow()
    {
        // With fewer than two params the rows keep their previous contents, and no effect or sound
        // plays.
        if (!this.HasParams() || this.m_params.Length < 2)
            return;
        // m_params[1] must be a boxed int for this cast.
        this.updateData(this.m_params[0] as p_weapon_strength_info_toc, (int)this.m_params[1]);
        UIEffect.ShowEffect(this.m_tran, "UI_qiangxieshengji", 4f, false, true);
        AudioManager.PlayUISound("weaponLevelup", true);
    }

    private void updateData(p_weapon_strength_info_toc data, int old_level)
    {
        // A null record leaves the rows unchanged, but OnShow still plays the effect and the
        // sound.
        if (data == null)
            return;
        ExtendFuncHelper.SetSprite(this._item_img, ResourceManager.LoadIcon(ItemDataManager.GetItem((int)data.weapon_id).Icon), ItemDataManager.GetItem((int)data.weapon_id).SubType);
        this._item_img.SetNativeSize();
        ConfigItemWeaponLine item = ItemDataManager.GetItem((int)data.weapon_id) as ConfigItemWeaponLine;
        // If no table entry exists for the old level, a blank record with Level 1 stands in for
        // it. The new level falls back to a fully blank record.
        TDStrengthenLevel strengthenLevel1 = ConfigManager.GetConfig<ConfigWeaponStrengthenLevel>().getStrengthenLevelInfo(old_level, data.state, item.StrengthenGroup) ?? new TDStrengthenLevel()
        {
            Level = 1
        };
        TDStrengthenLevel strengthenLevel2 = ConfigManager.GetConfig<ConfigWeaponStrengthenLevel>().getStrengthenLevelInfo((int)data.level, data.state, item.StrengthenGroup) ?? new TDStrengthenLevel();
        p_item depotItem = ItemDataManager.GetDepotItem(item.ID);
        // Part and suit additions are looked up by the stat names used below.
        Dictionary<string, KeyValue<int, int>> dictionary1 = Singleton<StrengthenModel>.Instance.GenPartPropAddMap(depotItem);
        Dictionary<string, KeyValue<int, int>> dictionary2 = Singleton<StrengthenModel>.Instance.GenSuitPropAddMap(depotItem);
        Func<int, KeyValue<int, int>, float> calcPropAdd = PanelWeaponLevelup.CalcPropAdd;
        KeyValue<int, int> keyValue = (KeyValue<int, int>)null;
        // num1 is reused for each stat and holds the old level bonus plus all additions.
        float num1 = 0f;
        this._prop_txt_ary[0].Find("Text0").GetComponent<Text>().text = strengthenLevel1.Level.ToString();
        this._prop_txt_ary[0].Find("Text1").GetComponent<Text>().text = strengthenLevel2.Level.ToString();

        // For example, DispDamage 100, an old bonus of 10, a part addition with key 1 and value 50
        // (giving 5) and a suit flat value of 3 make num1 18, so Text0 shows 118. With a new bonus
        // of 15, Text1 shows 123 ↑.
        num1 = strengthenLevel1.DispDamage;
        if (dictionary1.TryGetValue("DispDamage", out keyValue))
            num1 += calcPropAdd(item.DispDamage, keyValue);
        if (dictionary2.TryGetValue("DispDamage", out keyValue))
            num1 += calcPropAdd(item.DispDamage, keyValue);
        // The cast to int truncates any fractional part of num1 before display.
        this._prop_txt_ary[1].Find("Text0").GetComponent<Text>().text = (item.DispDamage + (int)num1).ToString();
        this._prop_txt_ary[1].Find("Text1").GetComponent<Text>().text = (strengthenLevel2.DispDamage + item.DispDamage + (int)num1 - strengthenLevel1.DispDamage) + (strengthenLevel2.DispDamage > strengthenLevel1.DispDamage ? " ↑" : "");

        num1 = strengthenLevel1.DispShootSpeed;
        if (dictionary1.TryGetValue("DispShootSpeed", out keyValue))
            num1 += calcPropAdd(item.DispShootSpeed, keyValue);
        if (dictionary2.TryGetValue("DispShootSpeed", out keyValue))
            num1 += calcPropAdd(item.DispShootSpeed, keyValue);
        this._prop_txt_ary[2].Find("Text0").GetComponent<Text>().text = (item.DispShootSpeed + (int)num1).ToString();
        this._prop_txt_ary[2].Find("Text1").GetComponent<Text>().text = (strengthenLevel2.DispShootSpeed + item.DispShootSpeed + (int)num1 - strengthenLevel1.DispShootSpeed) + (strengthenLevel2.DispShootSpeed > strengthenLevel1.DispShootSpeed ? " ↑" : "");

        num1 = strengthenLevel1.DispAccuracy;
        if (dictionary1.TryGetValue("DispAccuracy", out keyValue))
            num1 += calcPropAdd(item.DispAccuracy, keyValue);
        if (dictionary2.TryGetValue("DispAccuracy", out keyValue))
            num1 += calcPropAdd(item.DispAccuracy, keyValue);
        this._prop_txt_ary[3].Find("Text0").GetComponent<Text>().text = (item.DispAccuracy + (int)num1).ToString();
        this._prop_txt_ary[3].Find("Text1").GetComponent<Text>().text = (strengthenLevel2.DispAccuracy + item.DispAccuracy + (int)num1 - strengthenLevel1.DispAccuracy) + (strengthenLevel2.DispAccuracy > strengthenLevel1.DispAccuracy ? " ↑" : "");

        num1 = strengthenLevel1.DispRecoil;
        if (dictionary1.TryGetValue("DispRecoil", out keyValue))
            num1 += calcPropAdd(item.DispRecoil, keyValue);
        if (dictionary2.TryGetValue("DispRecoil", out keyValue))
            num1 += calcPropAdd(item.DispRecoil, keyValue);
        this._prop_txt_ary[4].Find("Text0").GetComponent<Text>().text = (item.DispRecoil + (int)num1).ToString();
        this._prop_txt_ary[4].Find("Text1").GetComponent<Text>().text = (strengthenLevel2.DispRecoil + item.DispRecoil + (int)num1 - strengthenLevel1.DispRecoil) + (strengthenLevel2.DispRecoil > strengthenLevel1.DispRecoil ? " ↑" : "");

        num1 = strengthenLevel1.DispPierce;
        if (dictionary1.TryGetValue("DispPierce", out keyValue))
            num1 += calcPropAdd(item.DispPierce, keyValue);
        if (dictionary2.TryGetValue("DispPierce", out keyValue))
            num1 += calcPropAdd(item.DispPierce, keyValue);
        this._prop_txt_ary[5].Find("Text0").GetComponent<Text>().text = (item.DispPierce + (int)num1).ToString();
        this._prop_txt_ary[5].Find("Text1").GetComponent<Text>().text = (strengthenLevel2.DispPierce + item.DispPierce + (int)num1 - strengthenLevel1.DispPierce) + (strengthenLevel2.DispPierce > strengthenLevel1.DispPierce ? " ↑" : "");

        num1 = strengthenLevel1.DispWeight;
        if (dictionary1.TryGetValue("DispWeight", out keyValue))
            num1 += calcPropAdd(item.DispWeight, keyValue);
        if (dictionary2.TryGetValue("DispWeight", out keyValue))
            num1 += calcPropAdd(item.DispWeight, keyValue);
        this._prop_txt_ary[6].Find("Text0").GetComponent<Text>().text = (item.DispWeight + (int)num1).ToString();
        this._prop_txt_ary[6].Find("Text1").GetComponent<Text>().text = (strengthenLevel2.DispWeight + item.DispWeight + (int)num1 - strengthenLevel1.DispWeight) + (strengthenLevel2.DispWeight > strengthenLevel1.DispWeight ? " ↑" : "");

        num1 = strengthenLevel1.DispClipCap;
        if (dictionary1.TryGetValue("DispClipCap", out keyValue))
            num1 += calcPropAdd(item.DispClipCap, keyValue);
        if (dictionary2.TryGetValue("DispClipCap", out keyValue))
            num1 += calcPropAdd(item.DispClipCap, keyValue);
        this._prop_txt_ary[7].Find("Text0").GetComponent<Text>().text = (item.DispClipCap + (int)num1).ToString();
        this._prop_txt_ary[7].Find("Text1").GetComponent<Text>().text = (strengthenLevel2.DispClipCap + item.DispClipCap + (int)num1 - strengthenLevel1.DispClipCap) + (strengthenLevel2.DispClipCap > strengthenLevel1.DispClipCap ? " ↑" : "");
    }

    public override void OnHide()
    {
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

    private static float CalcPropAdd(int v, KeyValue<int, int> p)
    {
        // Key 1 adds a per-mille share of the base with integer division, so v = 37 and value = 50
        // give 1850 / 1000 = 1. Any other key adds value as a flat amount.
        return p.key == 1 ? v * p.value / 1000 : p.value;
    }
}
