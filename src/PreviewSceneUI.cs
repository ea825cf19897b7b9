/*
 * Builds a first-person weapon preview. Awake registers this component as the static instance and
 * then loads an arms model and a weapon prefab. Slot children are found or created under two named
 * hand bones of the arms model, and the model is parented to this object's camera at a fixed
 * offset so it follows the view. The weapon's Animation is handed to an FPSAnimation wrapper, and
 * the weapon is parented to the right-hand slot at a fixed offset. OnGUI draws a fixed green label
 * at the screen center every frame.
 */
using UnityEngine;
using System;
using System.IO;

/// <summary>
/// UI场景 
/// </summary>
public class PreviewSceneUI : MonoBehaviour
{
    public static PreviewSceneUI singleton = null;

    public string[] allRoles;

    private void OnGUI()
    {
        // GetStyle hands back the skin's own Label style object, so these settings persist and
        // also apply to later labels that use the default style.
        GUIStyle style = GUI.skin.GetStyle("Label");
        style.alignment = TextAnchor.UpperCenter;
        style.fontSize = 30;
        style.normal.textColor = Color.green;
        // The 30-by-30 rect has its top-left corner 15 pixels up and left of the screen center, so
        // it is centered; on a 1920x1080 screen it spans 945 to 975 horizontally and 525 to 555
        // vertically.
        Rect rect = new Rect(Screen.width / 2 - 15, Screen.height / 2 - 15, 30, 30);
        GUI.Label(rect, "10", style);
    }


    private GameObject m_go = null;
    private string m_roleModel = "";
    private Animator m_animator = null;

    #region 武器模型

    /// <summary>
    /// 右手拿的武器
    /// </summary>
    private int m_kWeaponId = -1;
    private GameObject m_kWeapon = null;
    private GameObject m_kWeaponLeft = null;

    /// <summary>
    /// 左手挂载点
    /// </summary>
    private Transform m_transLeftHandSlot = null;

    /// <summary>
    /// 右手挂载点
    /// </summary>
    private Transform m_transRightHandSlot = null;

    /// <summary>
    /// 武器动画
    /// </summary>
    private FPSAnimation m_kAni = null;

    /// <summary>
    /// 武器身上的Bone
    /// </summary>
    private Transform m_transBipRoot;

    #endregion

    void Awake()
    {
        // A second instance only logs an error; it still replaces the static reference below.
        if (singleton != null)
        {
            Logger.Error("PreviewScene is singleton!");
        }

        singleton = this;
        m_go = null;
        m_animator = null;
        m_kWeapon = null;
        m_roleModel = "";
        m_kWeaponId = -1;
        // The wrapper is created before Init because SwitchWeapon hands the weapon's Animation to
        // it.
        m_kAni = new FPSAnimation();
        Init();
    }

    public void Init()
    {
        // The role must load first so the right-hand slot exists when the weapon is attached.
        LoadRoleRes("arm");
        SwitchWeapon("m4a1");
    }

    private void InitAllRole()
    {
        DirectoryInfo folder = new DirectoryInfo("Assets/Resources/Roles/");

        FileInfo[] rolePrefabs = folder.GetFiles("*.prefab", SearchOption.TopDirectoryOnly);
        allRoles = new string[rolePrefabs.Length];
        for (int i = 0; i < rolePrefabs.Length; ++i)
        {
            allRoles[i] = rolePrefabs[i].Name.Substring(0, rolePrefabs[i].Name.IndexOf('.'));
        }
    }

    private void LoadRoleRes(string roleModel)
    {
        // Repeat loads of the current model are skipped. The name is stored before the prefab is
        // checked, so a name whose load failed is also skipped on later calls.
        if (string.IsNullOrEmpty(roleModel) || m_roleModel == roleModel)
        {
            return;
        }

        m_roleModel = roleModel;
        GameObject prefab = Resources.Load(PathHelper.GetRolePrefabPath(roleModel)) as GameObject;
        if (prefab == null)
        {
            Logger.Error("Player model load failed, path: " + roleModel);
            return;
        }

        if (m_go != null)
        {
            GameObject.DestroyImmediate(m_go);
        }

        m_go = GameObject.Instantiate(prefab) as GameObject;

        Transform ht = GameObjectHelper.FindChildByTraverse(m_go.transform, "Bip_RightHandCenter");
        if (ht == null)
        {
            Logger.Error("Can't find Player Bip : Bip_RightHandCenter");
        }
        else
        {
            m_transRightHandSlot = GameObjectHelper.CreateChildIfNotExisted(ht, "Slot_RightHand").transform;
            m_transRightHandSlot.ResetLocal();
        }

        // If a bone is missing, its slot field keeps its earlier value, which is null on a first
        // load.
        ht = GameObjectHelper.FindChildByTraverse(m_go.transform, "Bip_LeftHandCenter");
        if (ht == null)
        {
            Logger.Error("Can't find Player Bip : Bip_LeftHandCenter");
        }
        else
        {
            m_transLeftHandSlot = GameObjectHelper.CreateChildIfNotExisted(ht, "Slot_LeftHand").transform;
            m_transLeftHandSlot.ResetLocal();
        }

        m_go.transform.localPosition = Vector3.zero;
        m_go.transform.localEulerAngles = Vector3.zero;

        Vector3 screenPoint = new Vector3(500f, -650f, camera.nearClipPlane + 0.094f);
        m_go.transform.position = camera.ScreenToWorldPoint(screenPoint);
        m_go.transform.parent = camera.transform;


        Vector3 localPos = new Vector3(0.08f, -1.67f, 0.5f);
        Vector3 euler = new Vector3(354.25f, 354.01f, 359.398f);

        // After parenting, this fixed local position sets where the arms sit relative to the
        // camera, while the rotation on the next line is set in world space.
        m_go.transform.localPosition = localPos;
        m_go.transform.rotation = Quaternion.Euler(euler);


        m_animator = m_go.GetComponent<Animator>();
    }

    private void SwitchWeapon(string weaponStr)
    {
        // A missing prefab returns before anything changes, so the current weapon and its
        // animation stay in place.
        GameObject prefab = Resources.Load(PathHelper.GetWeaponPrefabPath(weaponStr)) as GameObject;
        if (prefab == null)
        {
            return;
        }

        m_kWeapon = GameObject.Instantiate(prefab) as GameObject;
        m_transBipRoot = GameObjectHelper.FindChildByTraverse(m_kWeapon.transform, "b_root");
        Animation anim = GameObjectHelper.GetComponent<Animation>(m_kWeapon);
        m_kAni.SetAnimation(anim);
        if (m_kWeaponLeft != null)
        {
            GameObject.DestroyImmediate(m_kWeaponLeft);
        }

        AttachToPlayer();
    }

    public virtual void AttachToPlayer()
    {
        Transform trans = m_kWeapon.transform;

        Transform tr = null;

        tr = m_transRightHandSlot;

        // If the right-hand bone was never found, the slot is null and the weapon ends up with no
        // parent, so its offset applies in world space.
        SlotHand(trans, m_transBipRoot, tr, 0);
       
    }

    private void SlotHand(Transform tranWeapon, Transform transRoot, Transform transSlot, int index)
    {
        // If the weapon already sits on this slot, the offset is not applied again, and any pose
        // changed since the last attach is kept.
        if (tranWeapon.parent == transSlot)
        {
            return;
        }

        Vector3 tranAdd = Vector3.zero;
        Vector3 rotAdd = Vector3.zero;

        tranAdd = new Vector3(-0.001f, -0.019f, 0.01f);
        rotAdd = new Vector3(356.645f, 0.109f, 266.279f);

        tranWeapon.parent = transSlot;
        // The weapon's own b_root bone, when the prefab has one, is handled before the fixed
        // offset is written.
        if (transRoot != null)
        {
            transRoot.ResetLocal();
        }
        tranWeapon.localPosition = tranAdd;
        tranWeapon.localEulerAngles = rotAdd;
    }
    // Use this for initialization
    void Start()
    {
    }
    // Update is called once per frame 
    void Update()
    {
        
    }
}
