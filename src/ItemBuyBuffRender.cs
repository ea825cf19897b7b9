/*
 * Shows a percentage bonus for an ItemBuyInfo. For the BaseTime and AddTime add rules it also
 * shows a marker image that is created on demand as a child of the render.
 */
using UnityEngine;
using UnityEngine.UI;

class ItemBuyBuffRender : ItemRender
{
    private Text m_text;
    private GameObject goHadBuy;
    public override void Awake()
    {
        m_text = transform.Find("Background/Text").GetComponent<Text>();
        
    }

    protected override void OnSetData(object data)
    {
        m_renderData = data;
        var itemData = data as ItemBuyInfo;
        // number is printed as-is between "+" and "%", so 15 gives "+15%".
        m_text.text = "+" + itemData.number + "%";
        
        if (itemData.addRule == (int)GameConst.EnumItemTime.BaseTime || itemData.addRule == (int)GameConst.EnumItemTime.AddTime)
        {
            // The marker is built once and afterwards only toggled, so repeated SetData calls
            // reuse the same GameObject.
            if (goHadBuy == null)
            {
                goHadBuy = new GameObject("hadbuypic");
                var img = goHadBuy.AddComponent<Image>();
                
                img.SetSprite(ResourceManager.LoadSprite("Survival", "hadbuy"));
                img.SetNativeSize();
                // SetParent keeps the world transform by default, so scale and position are reset
                // to local values afterwards; the marker sits at a fixed offset of (-60, 8) from
                // the render's pivot.
                goHadBuy.transform.SetParent(transform);
                goHadBuy.transform.localScale = Vector3.one;
                goHadBuy.transform.localPosition = new Vector3(-60,8,0);
                
            }
            goHadBuy.TrySetActive(true);
        }
        else
        {
            // For other rules the marker is hidden only if an earlier call created it.
            if (goHadBuy != null)
            {
                goHadBuy.TrySetActive(false);
            }
        }
    }

}
