/*
 * Panel with no behaviour of its own: the constructor sets the prefab path and queues that prefab
 * and the Event atlas for preloading, and every lifecycle override is left empty.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PanelItemDropDouble :BasePanel
{
    
    public PanelItemDropDouble()
    {
        SetPanelPrefabPath("UI/Event/PanelItemDropDouble");

        AddPreLoadRes("UI/Event/PanelItemDropDouble", EResType.UI);
        AddPreLoadRes("Atlas/Event", EResType.Atlas);
    }

    public override void Init()
    {
       
    }

    public override void Update()
    {
        
    }

    public override void InitEvent()
    {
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

}
