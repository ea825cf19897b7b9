/// <summary>
/// Shows the repair cost of one depot weapon, picked by the uid in the first panel param, and
/// requests its repair on confirm. OnShow looks up the depot entry and its weapon config, fills the
/// icon, the name with remaining time and the cost, and stores the uid. OnFixBtnClick hides the
/// panel and sends a repair message carrying only that uid.
/// </summary>
public class PanelFix : BasePanel
    {
        private UnityEngine.UI.Text m_txtName;
        private UnityEngine.UI.Text m_txtCost;
        private UnityEngine.UI.Image m_imgEquip;

        private int m_uid;

        public PanelFix()
        {
			SetPanelPrefabPath("UI/Package/PanelFix");
			AddPreLoadRes("UI/Package/PanelFix", EResType.UI);
        }

        public override void Init()
        {
            m_txtName = m_tran.Find("background/txtName").GetComponent<UnityEngine.UI.Text>();
            m_txtCost = m_tran.Find("background/txtCost").GetComponent<UnityEngine.UI.Text>();
            m_imgEquip = m_tran.Find("background/imgEquip").GetComponent<UnityEngine.UI.Image>();
        }

        public override void InitEvent()
        {
            UGUIClickHandler.Get(m_tran.Find("background/btnFix")).onPointerClick += OnFixBtnClick;
            UGUIClickHandler.Get(m_tran.Find("background/btnClose")).onPointerClick += delegate (UnityEngine.GameObject param0, UnityEngine.EventSystems.PointerEventData param1)
            {
                HidePanel();
            };
        }

        public override void OnShow()
        {
            // Without params the fields keep the previous show's values, including m_uid, so the
            // button still repairs that weapon.
            if (!HasParams())
            {
                return;
            }

            var equip = ItemDataManager.GetDepotItemByUid((int)m_params[0]);
            var arm = ItemDataManager.GetItemWeapon(equip.item_id);

            m_uid = equip.uid;

			m_imgEquip.SetSprite(ResourceManager.LoadIcon(arm.Icon), arm.SubType);
            m_imgEquip.SetNativeSize();
			m_txtName.text = string.Format ("{0} ({1})", arm.DispName, TimeUtil.GetRemainTimeString (equip.time_limit));

			// RepairPrice is resolved for the current language and parsed as a per-point cost; a
			// non-numeric value throws FormatException.
			int cost = int.Parse (Util.GetCfgStrByLang (arm.RepairPrice));

			// The cost is the durability missing below 200 times the per-point price; for example,
			// durability 150 at price 3 gives 150.
			m_txtCost.text = ((200 - equip.durability) * cost).ToString();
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

        private void OnFixBtnClick(UnityEngine.GameObject target, UnityEngine.EventSystems.PointerEventData eventData)
        {
            // The panel closes before sending, and nothing here waits for the server's reply.
            HidePanel();
            var msg = new tos_player_repair_weapons();
            msg.weapon_uids = new int[] { m_uid };
            NetLayer.Send(msg);
        }
    }
