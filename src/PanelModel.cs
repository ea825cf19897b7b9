
/*
 * Shows the player's character model in the hall, rendered by ModelDisplay into a RawImage. The
 * constructor queues preloads: the panel prefab, three materials, the role model for the equipped
 * role, and the first bag's weapon model. Init binds the render texture to the image, hides the
 * model and refreshes it. Clicks on the drag area change the camera position and drags rotate the
 * model, with m_dragging keeping a drag's release from counting as a click. Update moves the panel
 * between the Root and Content layers whenever the open state of PanelHallBattle changes.
 */
using UnityEngine;
using Norvivan.Vt_;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PanelModel : BasePanel
{
    public PanelModel()
    {
        SetPanelPrefabPath("UI/Hall/PanelModel");
        AddPreLoadRes("UI/Hall/PanelModel", EResType.UI);
        AddPreLoadRes("Materials/mat_hall_player", EResType.Material);
        AddPreLoadRes("Materials/mat_hall_weapon", EResType.Material);
        AddPreLoadRes("Materials/mat_hall_weapon_crystal", EResType.Material);
        ConfigItemRoleLine cfg_role = PlayerSystem.getEquipRoleInfo(1);
        // If no role config is returned, a fixed fallback model name is used. The "Hall" suffix is
        // appended either way.
        string res_name = cfg_role != null ? (cfg_role.OPModel + "Hall") : "yazhounan1Hall";
        AddPreLoadRes("Roles/" + res_name, EResType.Battle);
        if (ItemDataManager.m_bags != null && ItemDataManager.m_bags.Length > 0)
        {
            // WEAPON1 is tried first and WEAPON2 second. The `as` cast yields null for items that
            // are not weapon configs, so such an item counts as missing.
            ConfigItemWeaponLine cirl = ItemDataManager.GetItemByUid(ItemDataManager.m_bags[0].equip_list.WEAPON1) as ConfigItemWeaponLine;
            if (cirl == null)
                cirl = ItemDataManager.GetItemByUid(ItemDataManager.m_bags[0].equip_list.WEAPON2) as ConfigItemWeaponLine;
            if (cirl != null)
            {
                // HallModelCheck 0 picks OPModel, and any other value picks MPModel.
                if (cirl.HallModelCheck == 0)
                    AddPreLoadRes("Weapons/" + cirl.OPModel, EResType.Battle);
                else
                    AddPreLoadRes("Weapons/" + cirl.MPModel, EResType.Battle);
            }
        }
    }

    RectTransform m_tranDrag;
    bool m_dragging;
    LayerType m_parentLayer;

    public override void Init()
    {
        m_parentLayer = LayerType.Root;
        ModelDisplay.Init();
        RawImage image = m_tran.Find("roleImage").GetComponent<RawImage>();
        // Because the CanvasGroup blocks no raycasts, pointer events pass through the image to the
        // drag area behind it.
        image.gameObject.AddComponent<CanvasGroup>().blocksRaycasts = false;
        image.texture = ModelDisplay.RenderTexture;
        image.enabled = true;
        m_tranDrag = (m_tran.Find("dragArea")).GetComponent<RectTransform>();
        // The model starts hidden. Both input handlers return early until ModelDisplay.Visible
        // becomes true.
        ModelDisplay.Visible = false;
        ModelDisplay.UpdateModel();
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_tranDrag).onPointerClick += OnRoleClick;
        UGUIDragHandler.Get(m_tranDrag).onDrag += OnRoleDrag;
    }

    public override void OnShow()
    {
    }

    public override void OnHide()
    {
    }

    public override void OnBack()
    {

    }

    public override void OnDestroy()
    {
        // Both the model display and the weapon display are torn down with this panel.
        ModelDisplay.Destroy();
        WeaponDisplay.Destroy();
    }

    public override void Update()
    {
        // This is checked every frame, but the layer is only reparented and the drag area only
        // resized when the result changes.
        LayerType lt = UIManager.IsOpen<PanelHallBattle>() ? LayerType.Content : LayerType.Root;
        if (m_parentLayer != lt)
        {
            m_parentLayer = lt;
            transform.SetParent(UIManager.GetLayer(lt));
            // Sorting orders are rebuilt because reparenting changes which layer draws this panel.
            SortingOrderRenderer.RebuildAll();
            // In the Content layer the drag area is offset 20 on x and its size delta is reduced
            // by 338 on x. In the Root layer both are zero.
            m_tranDrag.anchoredPosition = new Vector2(lt == LayerType.Content ? 20 : 0, 0);
            m_tranDrag.sizeDelta = new Vector2(lt == LayerType.Content ? -338 : 0, 0);
        }
    }

    void OnRoleClick(GameObject target, PointerEventData eventdata)
    {
        if (ModelDisplay.Visible == false)
            return;
        // A pointer release after a drag still fires a click. This branch consumes that click to
        // clear the flag, so finishing a rotation does not also move the camera.
        if (m_dragging == true)
        {
            m_dragging = false;
            return;
        }
        ModelDisplay.ChangeCameraPosition();
    }

    void OnRoleDrag(GameObject target, PointerEventData eventdata)
    {
        if (ModelDisplay.Visible == false)
            return;
        m_dragging = true;
        // Only the horizontal pointer delta is used, so dragging rotates the model and vertical
        // movement is ignored.
        ModelDisplay.Rotation(eventdata.delta.x);
    }
}
