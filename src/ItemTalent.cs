/*
 * Renders one talent cell with the talent's icon sprite and "level/max" text. When its toggle is
 * on at click time, it broadcasts its TalentData through "ui_talent_selected" so the panel can
 * select it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

partial class PanelTalent
{
    private class ItemTalent : ItemRender
    {
        private Image m_icon;
        private Text m_lvl;
        private Toggle m_toggle;
        private PanelTalent.TalentData m_talentData;

        public override void Awake()
        {
            m_icon = transform.Find("Icon").GetComponent<Image>();
            m_lvl = transform.Find("Lvl/Text").GetComponent<Text>();

            m_toggle = GetComponent<Toggle>();

            UGUIClickHandler.Get(transform).onPointerClick += OnClickItem;
        }

        protected override void OnSetData(object data)
        {
            m_talentData = data as PanelTalent.TalentData;

            ExtendFuncHelper.SetSprite(m_icon, ResourceManager.LoadSprite("Talent", m_talentData.Icon), "");
            m_lvl.text = m_talentData.Lvl + "/" + m_talentData.MaxLvl;
        }

        private void OnClickItem(GameObject target, PointerEventData eventData)
        {
            if(m_toggle.isOn)
                GameDispatcher.Dispatch<PanelTalent.TalentData>("ui_talent_selected", m_talentData);
        }

        public void SetState(bool state)
        {
            m_toggle.isOn = state;
            // Passing nulls works because OnClickItem reads only the toggle. Setting true selects
            // the talent in code just as a click would, and setting false sends nothing.
            OnClickItem(null, null);
        }
    }
}
