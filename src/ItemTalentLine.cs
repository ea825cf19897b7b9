/*
 * Renders one floor (row) of talents: a nested DataGrid builds an ItemTalent cell for each
 * TalentData in the row's list, and a mask covers the row while it is locked. The panel reaches
 * the inner cells through ItemTalentList.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class PanelTalent
{
    private class ItemTalentLine : ItemRender
    {
        private List<PanelTalent.TalentData> m_list;
        private DataGrid m_itemTalentList;

        private GameObject m_mask;
        private Text m_maskVal;

        public DataGrid ItemTalentList { get { return m_itemTalentList; } }

        public override void Awake()
        {
            m_mask = transform.Find("Mask").gameObject;
            m_maskVal = transform.Find("Mask/Text").GetComponent<Text>();

            m_itemTalentList = transform.Find("ItemList").gameObject.AddComponent<DataGrid>();
            m_itemTalentList.SetItemRender(transform.Find("ItemList/Item").gameObject, typeof(ItemTalent));
            m_itemTalentList.autoSelectFirst = false;
            m_itemTalentList.useClickEvent = false;
        }

        protected override void OnSetData(object data)
        {
            m_list = data as List<PanelTalent.TalentData>;

            m_itemTalentList.Data = m_list.ToArray();
        }

        /// <summary>
        /// needCount is the floor's required point total, passed in by the panel. Text and
        /// visibility are rewritten on every call, so a row that becomes open hides its mask.
        /// </summary>
        public void UpdateMaskStatus(int needCount, bool isOpen)
        {
            m_maskVal.text = (needCount + "Блокировано");
            ExtendFuncHelper.TrySetActive(m_mask, !isOpen);
        }
    }
}
