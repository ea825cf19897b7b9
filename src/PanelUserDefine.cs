/*
 * Lets the player move and rescale battle controls on an edit screen and saves the resulting
 * layout. The static AddCanDragElements clones each battle widget once per name into a shared
 * dictionary, and UpdateCloneSetUIPos indexes that dictionary by every key of the default config,
 * so every key needs a clone before OnShow. Init loads the user layout from PlayerPrefs, falling
 * back to the config defaults, and OnShow applies it to the clones over a drawn backdrop. Confirm
 * copies each clone's RectTransform back into the layout, then saves and dispatches it; Reset
 * saves and dispatches the defaults. Both then hide this panel and show PanelParamSetting.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using UnityEngine.EventSystems;

public class PanelUserDefine : BasePanel
{
    /// <summary>
    /// A different key would not find layouts saved under this one, so players would fall back to
    /// the defaults.
    /// </summary>
    private const string SAVE_BATTLE_UI_POS_KEY = "user_set_battle_ui_pos_03";
    private ConfigBattleUIControlPos m_defaultControlPosInfo;
    /// <summary>
    /// A fresh instance that holds the player's layout, filled from PlayerPrefs or copied from the
    /// defaults in ReadFromPlayerPrefs.
    /// </summary>
    private ConfigBattleUIControlPos m_userSetControlPosInfo;

    private GameObject m_btnConfirm;
    private GameObject m_btnReset;
    #region built-in methods
    public PanelUserDefine()
    {
        SetPanelPrefabPath("UI/Setting/PanelUserDefine");

        AddPreLoadRes("UI/Setting/PanelUserDefine", EResType.UI);
        AddPreLoadRes("Atlas/Battle", EResType.Atlas);
        AddPreLoadRes("Atlas/Common", EResType.Atlas);
        AddPreLoadRes("Atlas/Weapon", EResType.Atlas);
    }

    public override void Init()
    {
        m_btnConfirm = m_tran.Find("comfirm").gameObject;
        m_btnReset = m_tran.Find("reset").gameObject;
        m_defaultControlPosInfo = ConfigManager.GetConfig<ConfigBattleUIControlPos>();
        m_userSetControlPosInfo = ScriptableObject.CreateInstance<ConfigBattleUIControlPos>();

        ReadFromPlayerPrefs();
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_btnConfirm).onPointerClick += OnClickConfirm;
        UGUIClickHandler.Get(m_btnReset).onPointerClick += OnClickReset;
    }

    public override void OnShow()
    {
        DrawEditorBk();
        UpdateCloneSetUIPos();
    }

    public override void OnHide()
    {
    }

    public override void OnBack()
    {
        return;
    }

    public override void OnDestroy()
    {
        UGUIClickHandler.Get(m_btnConfirm).onPointerClick -= OnClickConfirm;
        UGUIClickHandler.Get(m_btnReset).onPointerClick -= OnClickReset;
    }

    public override void Update()
    {
        
    }

    #endregion

    #region other methods

    /// <summary>
    /// Static, so the clones are shared by every PanelUserDefine and outlive any single instance;
    /// entries are keyed by the config line key.
    /// </summary>
    private static Dictionary<string, GameObject> m_dragCloneObjs = new Dictionary<string, GameObject>();

    /// <summary>
    /// 对克隆对象进行添加拖拽等功能
    /// </summary>
    public static void AddCanDragElements(string name, GameObject go)
    {
        // A name whose clone still exists is skipped, so each control is registered once. A
        // destroyed clone compares equal to null under Unity's operator, so it gets replaced.
        if (m_dragCloneObjs.ContainsKey(name) && m_dragCloneObjs[name] != null)
        {
            return;
        }

        GameObject drapGb = UIHelper.Instantiate(go);
        UIDragable drapScript = drapGb.AddComponent<UIDragable>();

        ConfigBattleUIControlPos configInfo = ConfigManager.GetConfig<ConfigBattleUIControlPos>();
        // The name must exist as a line in the config, whose min and max scale become the limits
        // of the drag component.
        ConfigBattleUIControlPosLine configLine = configInfo.GetLine(name);
        drapScript.minLocalScale = configLine.minLocalScale;
        drapScript.maxLocalScale = configLine.maxLocalScale;

        // Each clone starts inactive and stays so until UpdateCloneSetUIPos activates it and
        // reparents it under this panel.
        ExtendFuncHelper.TrySetActive(drapGb, false);
        m_dragCloneObjs[name] = drapGb;
        UGUIClickHandler.Get(drapGb).onPointerClick += OnCanDragObjSelect;
    }

    private static void OnCanDragObjSelect(GameObject target, PointerEventData eventData)
    {
        UIDragable script = target.GetComponent<UIDragable>();
        // The clicked clone is marked selected and every other clone is cleared, so at most one is
        // selected at a time.
        script.selected = true;

        foreach (var tmpScript in m_dragCloneObjs.Values)
        {
            if (tmpScript != target)
            {
                tmpScript.GetComponent<UIDragable>().selected = false;
            }
        }
    }

    private void ReadFromPlayerPrefs()
    {
        // The empty default stands for "nothing saved", which sends control to the default-layout
        // branch below.
        string jsonCfg = PlayerPrefs.GetString(SAVE_BATTLE_UI_POS_KEY, "");
        bool bReset = false;
        if (jsonCfg != "")
        {
            try
            {
                // SaveToPlayerPrefs stores the text URL-escaped, so it is unescaped before
                // loading. If loading throws, the key is deleted so the bad value is not read
                // again.
                m_userSetControlPosInfo.Load(WWW.UnEscapeURL(jsonCfg));
            }
            catch
            {
                bReset = true;
                PlayerPrefs.DeleteKey(SAVE_BATTLE_UI_POS_KEY);
            }
        }

        if (bReset || jsonCfg == "")
        {
            m_userSetControlPosInfo.Load(m_defaultControlPosInfo);
        }
    }

    /// <summary>
    /// 更新拖拽物体的位置大小信息
    /// </summary>
    private void UpdateCloneSetUIPos()
    {
        // The loop runs over the default keys rather than the user layout, so a key missing from
        // the saved layout uses its default line. Each key must have a clone, or the dictionary
        // indexer throws.
        foreach (var tmp in m_defaultControlPosInfo.m_dataArr)
        {
            GameObject go = m_dragCloneObjs[tmp.key];
            ExtendFuncHelper.TrySetActive(go, true);
            // With worldPositionStays false the clone keeps its local values, and SetUIControlPos
            // then overwrites them.
            go.transform.SetParent(m_go.transform, false);
            ConfigBattleUIControlPosLine configLine = m_userSetControlPosInfo.GetLine(tmp.key);
            if (configLine != null)
            {
                SetUIControlPos(go, configLine);
            }
            else
            {
                SetUIControlPos(go, tmp);
            }
        }
    }

    /// <summary>
    /// Applies one config line to the RectTransform in this order: anchors, then size, a uniform
    /// scale on all three axes, and anchoredPosition last. OnClickConfirm reads the same fields
    /// back, so the two methods must stay matched.
    /// </summary>
    private void SetUIControlPos(GameObject obj, ConfigBattleUIControlPosLine info)
    {
        RectTransform rectTransp = obj.GetComponent<RectTransform>();
        Vector2 pos = rectTransp.anchorMin;
        pos.x = info.fAnchorMinX;
        pos.y = info.fAnchorMinY;
        rectTransp.anchorMin = pos;

        pos = rectTransp.anchorMax;
        pos.x = info.fAnchorMaxX;
        pos.y = info.fAnchorMaxY;
        rectTransp.anchorMax = pos;

        pos = rectTransp.sizeDelta;
        pos.x = info.fWidth;
        pos.y = info.fHeight;
        rectTransp.sizeDelta = pos;

        Vector3 scale = rectTransp.localScale;
        scale.x = info.fLocalScale;
        scale.y = info.fLocalScale;
        scale.z = info.fLocalScale;
        rectTransp.localScale = scale;

        pos = rectTransp.anchoredPosition;
        pos.x = info.anchorX;
        pos.y = info.anchorY;
        rectTransp.anchoredPosition = pos;
    }

    /// <summary>
    /// Builds, once, a full-screen dark backdrop with two crossing splitter lines. On every call it
    /// then moves the backdrop to the first sibling so it renders behind the clones.
    /// </summary>
    private void DrawEditorBk()
    {
        var editorBk = m_go.transform.Find("editor_bk_obj");

        if (editorBk == null)
        {
            GameObject editorBkObj = new GameObject("editor_bk_obj");
            editorBkObj.transform.SetParent(m_go.transform);
            editorBk = editorBkObj.transform;
            RectTransform rectTransp = editorBkObj.AddComponent<RectTransform>();
            rectTransp.localScale = new Vector3(1, 1, 1);
            rectTransp.anchorMin = new Vector2(0, 0);
            rectTransp.anchorMax = new Vector2(1, 1);
            rectTransp.anchoredPosition = new Vector2(0, 0);
            rectTransp.sizeDelta = new Vector2(0, 0);
            editorBkObj.name = "editor_bk_obj";
            Image img = editorBkObj.AddComponent<Image>();
            img.color = new Color32(39, 39, 39, 255);

            GameObject spliter = new GameObject("hsplitor");
            spliter.transform.SetParent(editorBkObj.transform);
            Image spliterImg = spliter.AddComponent<Image>();
            spliterImg.type = Image.Type.Sliced;
            Sprite splitorSpr = ResourceManager.LoadSprite("Battle", "splitor");
            ExtendFuncHelper.SetSprite(spliterImg, splitorSpr);
            RectTransform spliterTransp = spliter.transform as RectTransform;
            spliterTransp.localScale = new Vector3(1, 1, 1);
            spliterTransp.anchorMin = new Vector2(0f, 0.5f);
            spliterTransp.anchorMax = new Vector2(1f, 0.5f);
            spliterTransp.pivot = new Vector2(0.5f, 0.5f);
            // The line is as tall as the splitter sprite's rect and stretches across the full
            // width through the vertical centre.
            spliterTransp.sizeDelta = new Vector2(0, splitorSpr.rect.height);
            spliterTransp.anchoredPosition = new Vector2(0, 0);

            GameObject spliter2 = UIHelper.Instantiate(spliter);
            spliter2.transform.SetParent(spliter.transform.parent);
            RectTransform spliter2Transp = spliter2.transform as RectTransform;
            spliter2Transp.localScale = spliterTransp.localScale;
            spliter2Transp.anchorMin = spliterTransp.anchorMin;
            spliter2Transp.anchorMax = spliterTransp.anchorMax;
            spliter2Transp.sizeDelta = spliterTransp.sizeDelta;
            spliter2Transp.anchoredPosition = spliterTransp.anchoredPosition;
            // Rotating the copy 90 degrees about its own pivot turns the horizontal line into a
            // vertical one through the same centre.
            spliter2.transform.Rotate(0, 0, 90, Space.Self);
        }

        // Looking the backdrop up again covers both the newly built case and the already existing
        // case.
        editorBk = m_go.transform.Find("editor_bk_obj");
        GameObject editorBkGo = editorBk.gameObject;
        editorBkGo.transform.SetAsFirstSibling();
        ExtendFuncHelper.TrySetActive(editorBkGo, true);
    }

    private void SpecialCloneSprite()
    {
        GameObject gunListGo = m_dragCloneObjs["GunList"];
        //克隆的对象是个weapon_tip_bg，但实际要试用的是一个白色的矩形，因此做下替换
        Image image = ExtendFuncHelper.AddMissingComponent<Image>(gunListGo);
        image.type = Image.Type.Sliced;
        ExtendFuncHelper.SetSprite(image, ResourceManager.LoadSprite("Battle", "weaponSprite"));

        RectTransform gunListTrans = gunListGo.transform as RectTransform;
        //弄一个gun，矩形换成了项上的枪
        GameObject gunObj = null;
        // An existing "gun" child is reused, so repeated calls do not stack extra icons.
        Transform tmpTrans = gunListGo.transform.Find("gun");
        if (tmpTrans == null)
        {
            gunObj = new GameObject("gun");
        }
        else
        {
            gunObj = tmpTrans.gameObject;
        }
        gunObj.transform.SetParent(gunListGo.transform);
        RectTransform gunRectTransp = ExtendFuncHelper.AddMissingComponent<RectTransform>(gunObj);
        gunRectTransp.anchorMin = new Vector2(0.5f, 0.5f);
        gunRectTransp.anchorMax = new Vector2(0.5f, 0.5f);
        gunRectTransp.anchoredPosition = new Vector2(0f, 0f);
        gunRectTransp.sizeDelta = gunListTrans.sizeDelta;
        // The icon takes the list's size and 1.5 times its scale; for example, a list scale of 1
        // gives the icon a scale of 1.5.
        gunRectTransp.localScale = gunListTrans.localScale * 1.5f;
        image = ExtendFuncHelper.AddMissingComponent<Image>(gunObj);
        ExtendFuncHelper.SetSprite(image, ResourceManager.LoadWeaponIcon(1001));
    }

    private void OnClickConfirm(GameObject target, PointerEventData eventData)
    {
        // If the saved layout has a different line count than the defaults, it is replaced by the
        // defaults before positions are read, so every default key gets written.
        if (m_defaultControlPosInfo.m_dataArr.Length != m_userSetControlPosInfo.m_dataArr.Length)
        {
            m_userSetControlPosInfo.Load(m_defaultControlPosInfo);
        }
        foreach (var tmp in m_userSetControlPosInfo.m_dataArr)
        {
            GameObject go = m_dragCloneObjs[tmp.key];
            RectTransform rectTransp = go.GetComponent<RectTransform>();
            tmp.anchorX = rectTransp.anchoredPosition.x;
            tmp.anchorY = rectTransp.anchoredPosition.y;

            tmp.fAnchorMinX = rectTransp.anchorMin.x;
            tmp.fAnchorMinY = rectTransp.anchorMin.y;
            tmp.fAnchorMaxX = rectTransp.anchorMax.x;
            tmp.fAnchorMaxY = rectTransp.anchorMax.y;

            tmp.fWidth = rectTransp.sizeDelta.x;
            tmp.fHeight = rectTransp.sizeDelta.y;

            // Only the x scale is stored, because SetUIControlPos applies that one value to all
            // three axes.
            tmp.fLocalScale = rectTransp.localScale.x;
        }

        SaveToPlayerPrefs();

        // Listeners receive the user layout object itself after it has been saved.
        GameDispatcher.Dispatch<ConfigBattleUIControlPos>("ui_user_define_control_pos", m_userSetControlPosInfo);
        HidePanel();
        UIManager.GetPanel<PanelParamSetting>().ShowPanel();
    }

    private void OnClickReset(GameObject target, PointerEventData eventData)
    {
        m_userSetControlPosInfo.Load(m_defaultControlPosInfo);
        SaveToPlayerPrefs();
        // Reset dispatches the default config object rather than the user copy that was just
        // loaded from it.
        GameDispatcher.Dispatch<ConfigBattleUIControlPos>("ui_user_define_control_pos", m_defaultControlPosInfo);
        HidePanel();
        UIManager.GetPanel<PanelParamSetting>().ShowPanel();
    }

    private void SaveToPlayerPrefs()
    {
        string jsonCfg = m_userSetControlPosInfo.Export();
        // Escaping lets the string come back through UnEscapeURL in ReadFromPlayerPrefs, and Save
        // writes the preferences to disk immediately.
        PlayerPrefs.SetString(SAVE_BATTLE_UI_POS_KEY, WWW.EscapeURL(jsonCfg));
        PlayerPrefs.Save();
    }

    #endregion
}
