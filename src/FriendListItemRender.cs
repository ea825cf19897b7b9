/*
 * Renders one friend list entry: Awake finds the avatar image and name text, and OnSetData fills
 * them from a FriendData; data of any other type leaves the entry unchanged.
 */
using UnityEngine.UI;
using UnityEngine;

class FriendListItemRender : ItemRender
{
    private FriendData _data;

    private Image _avatar_img;
    private Text _name_txt;

    public override void Awake()
    {
        _avatar_img = this.transform.Find("avatar_img").GetComponent<Image>();
        _name_txt = this.transform.Find("name_txt").GetComponent<Text>();
    }

    protected override void OnSetData(object data)
    {
        _data = data as FriendData;
        if (_data == null)
            return;
        ExtendFuncHelper.SetSprite(_avatar_img, ResourceManager.LoadRoleIcon(_data.m_icon, 0));
        _name_txt.text = _data.m_name;
    }
}
