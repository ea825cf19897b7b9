/*
 * Shows the player's character in a preview: a camera created once by Init renders into a
 * screen-sized RenderTexture, and UpdateModel loads the role model, then its weapon and the
 * decorations for parts 1 to 4, each through asynchronous ResourceManager callbacks. All state is
 * static and shared between these callbacks, and each piece is rebuilt only when its model or
 * config differs from what is loaded or the role was rebuilt. Hiding moves the camera far away
 * rather than disabling it, and m_lastPos brings it back. Active expects the camera to exist, so
 * Init, RenderTexture or Visible must run first.
 */
using UnityEngine;
using System;


internal static class ModelDisplay
{
	private static Camera m_modelCamera = null;
	private static Vector3[] m_cameraPosArr = null;
	private static int m_cameraPosIndex = 0;
	private static RenderTexture m_renderTexture = null;

	private static Transform m_tranRole = null;
	private static Transform m_tranWeapon = null;

	private static ConfigItemRoleLine m_configRole = null;
	private static ConfigItemWeaponLine m_configWeapon = null;
	private static ConfigItemDecorationLine[] m_configDecoration = null;
	private static Transform[] m_tranDecoration = new Transform[5];

	private static WorldManager.CAMP_DEFINE m_modelDefaultCamp = WorldManager.CAMP_DEFINE.UNION;

	private static readonly Vector3 ORIGIN_POS = new Vector3(999.35f, 1.640000f, 3.670000f);
	/// <summary>
	/// Where Visible puts the camera back; updated whenever a camera position is chosen.
	/// </summary>
	private static Vector3 m_lastPos = ORIGIN_POS;

	private static bool m_visible = false;


	/// <summary>
	/// Refreshes the decoration for one part (1 head, 2 face, 3 shoulder, 4 waist). When isrole is
	/// set, only the part's config is cleared. Otherwise it returns early when the config is the
	/// same object as before and the role was not rebuilt; else it records the config, removes the
	/// old model and, for a non-null config, loads the model matching the role's sex.
	/// </summary>
	public static void GetGuaJianModel(ConfigItemDecorationLine nowconfig, int part, ConfigItemRoleLine role, bool isrole, bool roleChange = false)
	{
		if (isrole)
		{
			setConfig(null, part);
			return;
		}
		if (CheckConfigChange(nowconfig, part) == false || isrole || roleChange)
		{
			setConfig(nowconfig, part);
			DestroyTran(part);//防止没有穿上装备，但有模型的情况		
		}
		else
			return;
		if (nowconfig == null || isrole)
		{
			return;
		}
		string sPath = role.ModelSex == 1 ? nowconfig.BoyModel : nowconfig.GirlModel;
		if (string.IsNullOrEmpty(sPath))
		{
			Logger.Error("model display Load Decoration Path Error" + nowconfig.ID);
		}
		sPath = "Roles/Decoration/" + sPath;
		string modelPath = sPath;
		System.Action<GameObject> call = delegate(GameObject res)
		{
			// Removes again on arrival, since another load for this part may have finished in
			// between.
			DestroyTran(part);

			if (res != null)
			{
				Transform tranDecoration = (GameObject.Instantiate(res) as GameObject).transform;
				tranDecoration.name = res.name;

				Transform tranSlot = null;
				ConfigItemDecorationLine ItemDecorationLine = nowconfig;
				// An empty SlotPath attaches to the head bone; the model goes under a per-part
				// child named Slot plus the part number, reset to identity.
				if (ItemDecorationLine.SlotPath != "")
				{
					tranSlot = m_tranRole.FindChildByTraverse(ItemDecorationLine.SlotPath);
				}
				else
				{
					tranSlot = m_tranRole.FindChildByTraverse("Bip_Head");
				}
				Transform parant = tranSlot.CreateChildIfNotExisted("Slot" + ItemDecorationLine.Part).transform;
				parant.ResetLocal();
				tranDecoration.SetParent(parant, false);
				tranDecoration.localPosition = role.ModelSex == 1 ? ItemDecorationLine.BoyPos : ItemDecorationLine.GirlPos;
				tranDecoration.localRotation = Quaternion.Euler(role.ModelSex == 1 ? ItemDecorationLine.BoyRot : ItemDecorationLine.GirlRot);
				tranDecoration.localScale *= 1.0f;
				SetTran(part, tranDecoration);
			}
		};
		ResourceManager.LoadModelRef(modelPath, call, false);	
	}

	/// <summary>
	/// Parts outside 1 to 4 are ignored here, in DestroyTran and in setConfig.
	/// </summary>
	public static void SetTran(int part, Transform tran)
	{
		if (part == 1)
		{
			m_tranHead = tran;
		}
		if (part == 2)
		{
			m_tranFace = tran;
		}
		if (part == 3)
		{
			m_tranShoulder = tran;
		}
		if (part == 4)
		{
			m_tranWaist = tran;
		}
	}

	public static void DestroyTran(int part)
	{
		if(part == 1 && m_tranHead != null)
		{
			GameObject.Destroy(m_tranHead.gameObject);
		}
		if (part == 2 && m_tranFace != null)
		{
			GameObject.Destroy(m_tranFace.gameObject);
		}
		if (part == 3 && m_tranShoulder != null)
		{
			GameObject.Destroy(m_tranShoulder.gameObject);
		}
		if (part == 4 && m_tranWaist != null)
		{
			GameObject.Destroy(m_tranWaist.gameObject);
		}
	}

	public static void setConfig(ConfigItemDecorationLine nowconfig, int part)
	{
		if(part == 1)
		{
			m_configHead = nowconfig;
		}
		if (part == 2)
		{
			m_configFace = nowconfig;
		}
		if (part == 3)
		{
			m_configShoulder = nowconfig;
		}
		if (part == 4)
		{
			m_configWaist = nowconfig;
		}
	}

	/// <summary>
	/// Returns true when the stored config for the part is the same object (reference comparison),
	/// so true means unchanged; unknown parts count as unchanged.
	/// </summary>
	public static bool CheckConfigChange(ConfigItemDecorationLine nowconfig, int part)
	{
		if (part == 1)
		{
			return (object)nowconfig == (object)m_configHead;
		}
		if (part == 2)
		{
			return (object)nowconfig == (object)m_configFace;
		}
		if (part == 3)
		{
			return (object)nowconfig == (object)m_configShoulder;
		}
		if (part == 4)
		{
			return (object)nowconfig == (object)m_configWaist;
		}
		return true;
	}

	/// <summary>
	/// Creates the camera if needed, makes one texture at the screen size of its first use with a
	/// 16-bit depth buffer, and points the camera at it on every read; 8x antialiasing is set off
	/// mobile.
	/// </summary>
	public static RenderTexture RenderTexture
	{
		get
		{			
			Init();
			if (m_renderTexture == null)
			{
				m_renderTexture = new RenderTexture(Screen.width, Screen.height, 16);
			}
			m_modelCamera.targetTexture = m_renderTexture;
			if(Driver.isMobilePlatform == false)
			{
				m_modelCamera.targetTexture.antiAliasing = 8;		
			}
			return m_renderTexture;
		}
	}

	#region [配置]
	public static WorldManager.CAMP_DEFINE ModelDefaultCamp
	{
		get { return m_modelDefaultCamp; }
		set { m_modelDefaultCamp = value; }
	}
	public static ConfigItemRoleLine ConfigRole
	{
		set { m_configRole = value; }
	}
	public static ConfigItemWeaponLine ConfigWeapon
	{
		set { m_configWeapon = value; }
	}

	public static ConfigItemDecorationLine[] ConfigDecoration
	{
		get
		{
			return m_configDecoration;
		}
		set
		{
			m_configDecoration = value;
		}
	}

	public static bool Visible
	{
		get { return m_visible; }
		set
		{
			Init();
			m_visible = value;
			// Hiding parks the camera at x 4399, away from the model near x 1000, instead of
			// disabling it; showing restores m_lastPos.
			m_modelCamera.transform.localPosition = value ? m_lastPos : new Vector3(4399, 0, 0);
		}
	}

    /// <summary>
    /// 使能
    /// </summary>
    public static bool Active
    {
        set { m_modelCamera.gameObject.TrySetActive(value); }
    }
	#endregion

	/// <summary>
	/// Runs once; the Unity truth test on m_modelCamera also lets it rebuild the camera after
	/// Destroy. The camera starts at ORIGIN_POS, which is also the only preset position until
	/// SetCameraPosArr replaces the list.
	/// </summary>
	public static void Init()
	{
		if (m_modelCamera)
			return;

		m_modelCamera = new GameObject("RoleCamera").AddComponent<Camera>();
		m_modelCamera.orthographic = false;
		m_modelCamera.orthographicSize = 0.51f;
		m_modelCamera.fieldOfView = 20.0f;
		m_modelCamera.farClipPlane = 20.0f;
		m_modelCamera.transform.localPosition = ORIGIN_POS;
		m_modelCamera.transform.localRotation = Quaternion.Euler(5.0f, 175.57f, 0.0f);
		m_cameraPosArr = new Vector3[] { ORIGIN_POS };
		m_cameraPosIndex = 0;
		m_tranDecoration = new Transform[5];
	}

	public static void Destroy()
	{
		if (m_modelCamera)
		{
			GameObject.Destroy(m_modelCamera.gameObject);
		}
		if (m_tranRole)
		{
			GameObject.Destroy(m_tranRole.gameObject);
		}
		if (m_tranWeapon)
		{
			GameObject.Destroy(m_tranWeapon.gameObject);
		}		
		for (int i = 0; i < 5; i++)
		{
			if (m_tranDecoration[i])
			{
				GameObject.Destroy(m_tranDecoration[i].gameObject);
			}
		}
		// Decoration models live in the per-part fields, so each part is destroyed separately.
		DestroyTran(1);
		DestroyTran(2);
		DestroyTran(3);
		DestroyTran(4);
	}

	public static void UpdateModel()
	{
		ConfigItemRoleLine configRole = m_configRole;
		if (m_configRole == null)
		{
			configRole = PlayerSystem.getEquipRoleInfo((int)m_modelDefaultCamp);
			if (configRole == null)
			{
				configRole = ConfigManager.GetConfig<ConfigItemRole>().GetLine(4002);
			}
		}
		// Zombies are RoleCamp 3; zombies and heroes use their plain OPModel while others load the
		// Hall variant.
		bool isZombie = (configRole != null && configRole.RoleCamp == 3);
        bool isHero = (configRole != null && configRole.SubType == GameConst.ITEMS_SUBTYPE_HERO);
		string sPath = configRole.OPModel + "Hall";
        if (isZombie || isHero)
		{
            sPath = configRole.OPModel;
		}
		// Worked out again when the load arrives, so each callback compares against the model
		// present at that time.
		bool roleModelChanged = (m_tranRole == null || m_tranRole.name != sPath);
		ResourceManager.LoadModelRef("Roles/" + sPath, delegate(GameObject res)
		{
			roleModelChanged = (m_tranRole == null || m_tranRole.name != sPath);
			if (roleModelChanged)
			{
				if (m_tranRole)
				{
					GameObject.Destroy(m_tranRole.gameObject);
				}
				// Instantiated objects are named after the resource, which the name checks compare
				// with sPath.
				m_tranRole = (GameObject.Instantiate(res) as GameObject).transform;
				m_tranRole.name = res.name;
				Renderer[] renderers = m_tranRole.GetComponentsInChildren<Renderer>();
				for (int i = 0; i < renderers.Length; i++)
				{
					// Swaps each material for the hall material but keeps the original main
					// texture.
					Texture mainTexture = renderers[i].sharedMaterial.mainTexture;
					renderers[i].material = ResourceManager.LoadMaterial("mat_hall_player");
					renderers[i].material.mainTexture = mainTexture;
				}
				// Narrower screens push the model back: 4:3 gives 1.33, below 1.5, so z is -0.5;
				// 16:9 gives 1.78 and keeps z at 0.
				float screenScale = Convert.ToSingle(Screen.width) / Convert.ToSingle(Screen.height);
				if (screenScale < 1.5f)
				{
					m_tranRole.localPosition = new Vector3(1000.0f, 0.0f, -0.5f);
				}
				else
				{
					m_tranRole.localPosition = new Vector3(1000.0f, 0.0f, 0.0f);
				}
				m_tranRole.localRotation = Quaternion.Euler(0.0f, 345f, 0.0f);
			}
			ConfigItemWeaponLine configWeapon = m_configWeapon;
            // Heroes use their first configured weapon; otherwise a set m_configWeapon wins, then
            // the first bag's WEAPON1, then WEAPON2.
            if (isHero)
                configWeapon = ItemDataManager.GetItemWeapon(configRole.Weapon[0]);
            else if (m_configWeapon == null && ItemDataManager.m_bags.Length != 0)
            {
                configWeapon = ItemDataManager.GetItemByUid(ItemDataManager.m_bags[0].equip_list.WEAPON1) as ConfigItemWeaponLine;
                if (configWeapon == null)
                {
                    configWeapon = ItemDataManager.GetItemByUid(ItemDataManager.m_bags[0].equip_list.WEAPON2) as ConfigItemWeaponLine;
                }
            }
			// Without a weapon the animation, weapon and decorations are all left as they were.
			if (configWeapon == null)
			{
				return;
			}

            Animator aniamtor = m_tranRole.GetComponent<Animator>();

            string HallStand = "";
            if (configWeapon.HallAnimation != null && configWeapon.HallAnimation.Length > 0)
            {
                HallStand = configWeapon.HallAnimation[0];
                // Index is ModelSex minus 1: sex 2 with two entries uses entry 1; with one entry,
                // entry 0 stays.
                if (configRole.ModelSex - 1 < configWeapon.HallAnimation.Length)
                {
                    HallStand = configWeapon.HallAnimation[configRole.ModelSex - 1];
                }
            }
            if (string.IsNullOrEmpty(HallStand))
            {
                aniamtor.Play(isZombie ? "stand" : "hallStand1");
            }
            else
            {
                aniamtor.Play(isZombie ? "stand" : HallStand);
            }

			// Zombies hold no weapon and always play stand.
			if (isZombie)
			{
				if(m_tranWeapon != null)
					GameObject.Destroy(m_tranWeapon.gameObject);
			}
			else
			{

                string sWeaponName = configWeapon.HallModelCheck == 1 ? configWeapon.MPModel : configWeapon.OPModel;
                bool weaponModelChanged = (m_tranWeapon == null || m_tranWeapon.name != sWeaponName);
                // A rebuilt role destroys the old weapon with it, as the weapon hangs under the
                // role's hand slot, so the weapon reloads on either change.
                if (weaponModelChanged || roleModelChanged)
                {
                    if (m_tranWeapon != null)
                        GameObject.Destroy(m_tranWeapon.gameObject);
                    string modelPath = "Weapons/" + sWeaponName;
                    ResourceManager.LoadModelRef(modelPath, delegate(GameObject resWeapon)
                    {
                        OnLoadWeaponModel(resWeapon, configRole, configWeapon);
                    }, false);
                }
			}

			// Built once from the first bag, indexed by part minus one; the first decoration found
			// for a part keeps it.
			if (m_configDecoration == null)
			{
				m_configDecoration = new ConfigItemDecorationLine[5];
				for (int i = 0; i < ItemDataManager.m_bags[0].decorations.Length; i++)
				{
					if (m_configDecoration[ItemDataManager.m_bags[0].decorations[i].part - 1] == null)
					{
						ConfigItemLine line = ItemDataManager.GetItemByUid(ItemDataManager.m_bags[0].decorations[i].decoration);
						m_configDecoration[ItemDataManager.m_bags[0].decorations[i].part - 1] = line as ConfigItemDecorationLine;
					}
				}
			}

			// Only parts 1 to 4 are shown; passing roleModelChanged forces a reload because the
			// old decorations were children of the destroyed role.
			for (int i = 0; i < 4; i++)
			{
				GetGuaJianModel(ConfigDecoration[i], i + 1, configRole, (isZombie || isHero), roleModelChanged);
			}
		}, false);
	}

	public static void Rotation(float dx)
	{
		if (m_tranRole)
		{
			// Turns 0.3 degrees per unit of drag against its sign: dx 100 turns -30 degrees.
			m_tranRole.localEulerAngles += new Vector3(0.0f, -dx * 0.3f, 0.0f);
		}
	}

	public static void ChangeCameraPosition()
	{
		// Needs at least two positions to cycle; with three, index 2 wraps to 0.
		if (m_cameraPosArr == null || m_cameraPosArr.Length <= 1)
		{
			return;
		}
		m_cameraPosIndex = (m_cameraPosIndex + 1) % m_cameraPosArr.Length;
		TweenPosition.Begin(m_modelCamera.gameObject, 0.2f, m_cameraPosArr[m_cameraPosIndex]).method = UITweener.Method.EaseOut;
		m_lastPos = m_cameraPosArr[m_cameraPosIndex];
	}

	public static void SetCameraPosArr(Vector3[] cameraPosArr)
	{
		m_cameraPosIndex = 0;
		m_cameraPosArr = cameraPosArr;
		// Setting Visible runs Init and moves the camera to the old m_lastPos first.
		Visible = true;
		if (!m_modelCamera)
		{
			return;
		}
		if (m_cameraPosArr != null && m_cameraPosArr.Length > 0)
		{
			// Tweens only when already within 0.5 on x; a camera parked at x 4399 by hiding jumps
			// straight there.
			if (Mathf.Abs(m_cameraPosArr[0].x - m_modelCamera.transform.localPosition.x) < 0.5f)
			{
				TweenPosition.Begin(m_modelCamera.gameObject, 0.1f, m_cameraPosArr[0]).method = UITweener.Method.EaseOut;
			}
			else
			{
				m_modelCamera.transform.localPosition = m_cameraPosArr[0];
			}
			m_lastPos = m_cameraPosArr[0];
		}
    }

	public static void MoveOutCamera()
	{
		// Skips when no camera exists, so hiding does not create one through Init.
		if (!m_modelCamera)
		{
			return;
		}
		Visible = false;
	}

	static void Toc_player_equip_item(toc_player_equip_item data)
	{
		
	}

    /// <summary>
    /// Per-part decoration state for parts 1 to 4, read and written by SetTran, DestroyTran,
    /// setConfig and CheckConfigChange.
    /// </summary>
    static Transform m_tranHead = null;
    static ConfigItemDecorationLine m_configHead = null;
    static Transform m_tranFace = null;
    static ConfigItemDecorationLine m_configFace = null;
    static Transform m_tranShoulder = null;
    static ConfigItemDecorationLine m_configShoulder = null;
    static Transform m_tranWaist = null;
    static ConfigItemDecorationLine m_configWaist = null;

    //武器动画   	
    static FPSAnimation weaponhallAni = null;
    /// <summary>
    /// Skips empty names and clips already in weaponhallAni; each clip that loads is added under
    /// its name and played on arrival.
    /// </summary>
    static void LoadWeaponAni(FPSAnimation fpsAni, string aniName)
    {
        if (!string.IsNullOrEmpty(aniName) && weaponhallAni.GetClip(aniName) == null)
        {
            string path = PathHelper.GetWeaponAni(aniName);

            System.Action<AnimationClip> call = delegate(AnimationClip kAniClip)
            {
                if (fpsAni != null && (kAniClip != null))
                {
                    fpsAni.AddClip(kAniClip, aniName);
                    fpsAni.Play(aniName);
                }
            };

            ResourceManager.LoadAnimation(path, call, EResType.Battle, false);           
        }
    }
    static void LoadWeaponAni(FPSAnimation fpsAni, string[] arrName)
    {
        if (arrName == null) return;
        foreach (string aniName in arrName)
        {
            LoadWeaponAni(fpsAni, aniName);
        }
    }

    static void OnLoadWeaponModel(GameObject res, ConfigItemRoleLine configRole, ConfigItemWeaponLine configWeapon)
    {
        if (m_tranWeapon)
        {
            GameObject.Destroy(m_tranWeapon.gameObject);
        }
        m_tranWeapon = (GameObject.Instantiate(res) as GameObject).transform;
        m_tranWeapon.name = res.name;

        Transform tranAnch = m_tranRole.FindChildByTraverse("Bip_RightHandCenter");

        // The right-hand slot is created and reset even when the weapon goes to the left hand.
        Transform parant = tranAnch.CreateChildIfNotExisted("Slot_RightHand").transform;
        parant.ResetLocal();
        // SlotType 1 selects the left hand; position and rotation come from the first entry of the
        // male or female hall arrays.
        bool isRight = (configWeapon.SlotType != 1);

        Transform tranRightHand = m_tranRole.FindChildByTraverse(isRight ? "Bip_RightHandCenter" : "Bip_LeftHandCenter");
        Transform tranSlotRight = tranRightHand.CreateChildIfNotExisted(isRight ? "Slot_RightHand" : "Slot_LeftHand").transform;
        tranSlotRight.ResetLocal();
        m_tranWeapon.SetParent(tranSlotRight, false);
        m_tranWeapon.localPosition = configRole.ModelSex == 1 ? configWeapon.HallPos[0] : configWeapon.HallGrilPos[0];
        m_tranWeapon.localRotation = Quaternion.Euler(configRole.ModelSex == 1 ? configWeapon.HallRot[0] : configWeapon.HallGrilRot[0]);
        m_tranWeapon.localScale *= configWeapon.HallModelScale;
        m_tranWeapon.VisitChild(delegate(GameObject childWeapon)
        {
            // Children whose lowercased name starts with effect keep their materials.
            if (childWeapon.name.ToLower().StartsWith("effect"))
            {
                return false;
            }
            Renderer renderer = childWeapon.GetComponent<Renderer>();
            if (renderer != null)
            {
                Texture mainTexture = renderer.sharedMaterial.mainTexture;
                // Crystal in the weapon name, in any case, selects the crystal hall material.
                if (m_tranWeapon.name.IndexOf("Crystal", StringComparison.OrdinalIgnoreCase) != -1)
                {
                    renderer.material = ResourceManager.LoadMaterial("mat_hall_weapon_crystal");
                }
                else
                {
                    renderer.material = ResourceManager.LoadMaterial("mat_hall_weapon");
                }
                renderer.material.mainTexture = mainTexture;
            }
            return true;
        }, true);
        // Each weapon load starts a fresh FPSAnimation; an Animation component is added only when
        // hall clip names are configured.
        weaponhallAni = new FPSAnimation();
        if (configWeapon.HallWeaponAnimation.Length != 0)
        {
            weaponhallAni.SetAnimation(m_tranWeapon.gameObject.AddMissingComponent<Animation>());
            LoadWeaponAni(weaponhallAni, configWeapon.HallWeaponAnimation);
        }
    }
}
