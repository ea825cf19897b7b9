/*
 * Renders one property row: a name, a value, and an arrow comparing value with valueAdd. The row
 * hides itself when there is no PropRenderInfo or the value is zero.
 */
using UnityEngine;
using UnityEngine.UI;

class ItemComparePropRender : ItemRender
{
    PropRenderInfo m_data;

    Text m_txtName;
    Text m_txtValue;
    Image m_imgCompare;

    public override void Awake()
    {
        var selfTrans = this.transform;
        m_txtName = selfTrans.Find("txtName").GetComponent<Text>();
        m_txtValue = selfTrans.Find("txtValue").GetComponent<Text>();
        m_imgCompare = selfTrans.Find("imgCompare").GetComponent<Image>();
    }

    protected override void OnSetData(object data)
    {
        m_data = data as PropRenderInfo;
        if (m_data == null || m_data.value ==0)
        {
            gameObject.TrySetActive(false);
            return;
        }
        gameObject.TrySetActive(true);
        m_txtName.text = m_data.name;
        m_txtValue.text = m_data.value.ToString();

        // Example: value 10 shows arrow_up against a valueAdd of 8, arrow_down against 12 and
        // arrow_equal against 10.
        if (m_data.value > m_data.valueAdd)
        {
            m_imgCompare.SetSprite(ResourceManager.LoadSprite("Package", "arrow_up"));
        }
        else if (m_data.value < m_data.valueAdd)
        {
            m_imgCompare.SetSprite(ResourceManager.LoadSprite("Package", "arrow_down"));
        }
        else
        {
            m_imgCompare.SetSprite(ResourceManager.LoadSprite("Package", "arrow_equal"));
        }
        // The arrow is hidden when valueAdd is approximately zero, whichever sprite was picked.
        m_imgCompare.enabled = !Mathf.Approximately(m_data.valueAdd ,0);
        m_imgCompare.SetNativeSize();
    }
}
