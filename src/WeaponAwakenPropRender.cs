/*
 * Shows one awakening-level row, using a background chosen by the level's parity and the text from
 * CDAwakenProp.GenInfoTxt.
 */
using UnityEngine;
using UnityEngine.UI;

internal class WeaponAwakenPropRender : ItemRender
{
    private CDAwakenProp _data;

    public Image bg_0;

    public Image bg_1;

    public Text desc_txt;

    public override void Awake()
    {
        bg_0 = ((Component)((Component)this).transform.Find("bg_0")).GetComponent<Image>();
        bg_1 = ((Component)((Component)this).transform.Find("bg_1")).GetComponent<Image>();
        desc_txt = ((Component)((Component)this).transform.Find("Text")).GetComponent<Text>();
    }

    protected override void OnSetData(object data)
    {
        _data = (data as CDAwakenProp);
        // Null data or info leaves the previous content in place. An even AwakenLevel shows bg_0
        // and an odd one shows bg_1, so neighbouring rows alternate.
        if (_data != null && _data.info != null)
        {
            ExtendFuncHelper.TrySetActive(((Component)bg_0).gameObject, _data.info.AwakenLevel % 2 == 0);
            ExtendFuncHelper.TrySetActive(((Component)bg_1).gameObject, _data.info.AwakenLevel % 2 == 1);
            desc_txt.text = _data.GenInfoTxt();
        }
    }
}
