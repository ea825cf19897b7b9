/*
 * A minimal panel whose only behaviour is closing itself when its "btn" child is clicked; all the
 * other lifecycle overrides are empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelRechargeiOS : BasePanel
{
    public const int loginID = -1;       

    public PanelRechargeiOS()
    {
        SetPanelPrefabPath("UI/Member/PanelRechargeiOS");

        AddPreLoadRes("Atlas/Member", EResType.Atlas);
        AddPreLoadRes("UI/Member/PanelRechargeiOS", EResType.UI);
    }

    public override void Init()
    {

    }
    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_tran.Find("btn")).onPointerClick += this.OnClick;
    }

    void OnClick(GameObject target, UnityEngine.EventSystems.PointerEventData eventData)
    {
        // Closes this panel; nothing else happens on the click.
        HidePanel();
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
    }

    public override void Update()
    {
    }
}
