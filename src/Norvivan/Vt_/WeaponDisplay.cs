/*
 * Renders one weapon model, chosen from a weapon config line, through a dedicated orthographic
 * camera into one of two lazily created render textures, for use as a preview image. All state is
 * static and shared: Init creates the camera once, and each read of RenderTexture or
 * RenderTextureBig points that camera at the texture read, so the most recent read decides where
 * it draws. UpdateMode chooses a model name and reloads only when it differs from the current
 * instance's name. The load callback replaces the instance, places it from the config and swaps
 * the materials of its child renderers. Rotation spins the instance, and Destroy removes the
 * camera and the instance.
 */
using System;
using UnityEngine;
using System.Timers;

namespace Norvivan.Vt_
{
	internal static class WeaponDisplay
	{
		static Camera m_weaponCamera;
		static Transform m_tranWeapon;
		static RenderTexture m_renderTexture;
		static RenderTexture m_renderTextureBig;
		static ConfigItemWeaponLine m_configWeapon;
		
		static bool m_visible;
		/// <summary>
		/// X coordinate used both to place the camera in Init and as the pivot in Rotation.
		/// </summary>
		static float m_rotationCenter = 2000.12f;

		/// <summary>
		/// Every read retargets the shared camera, so reading this and then RenderTextureBig leaves
		/// the camera drawing into the big texture only; 16 is the depth buffer bit count.
		/// </summary>
		public static RenderTexture RenderTexture
		{
			get
			{
				Init();
				if (m_renderTexture == null)
				{
					m_renderTexture = new RenderTexture(512,300,16);
 				}

				m_weaponCamera.targetTexture = m_renderTexture;
				return m_renderTexture;
			}
		}

		
		public static RenderTexture RenderTextureBig
		{
			get
			{
				Init();
				if (m_renderTextureBig == null) 
				{
					m_renderTextureBig = new RenderTexture(700,400,16);
				}
				m_weaponCamera.targetTexture = m_renderTextureBig;
				return m_renderTextureBig;
			}
		}
		
		public static void Init()
		{
			// Unity's bool conversion also treats a destroyed camera as missing, so after Destroy
			// a later call builds a new one.
			if (m_weaponCamera)
				return;
			m_weaponCamera = (new GameObject("WeaponCamera")).AddComponent<Camera>();
			m_weaponCamera.orthographic = true;
			m_weaponCamera.orthographicSize = 0.5f;
			m_weaponCamera.fieldOfView = 35;
			m_weaponCamera.farClipPlane = 5;

			ExtendFuncHelper.SetLocation(m_weaponCamera.transform, null, m_rotationCenter, 0f, 1.4f);
			m_weaponCamera.transform.localRotation = Quaternion.Euler(0,180,0);

		}

		public static bool Visible
		{
			get
			{
				return m_visible;
			}
			set
			{
				// Init runs first so that setting Visible before any texture is read still creates
				// the camera and applies the flag.
				Init();
				m_visible = value;
				if(m_weaponCamera)
					m_weaponCamera.enabled = value;
			}
		}

		public static void UpdateMode(ConfigItemWeaponLine configWeapon)
		{
		    m_configWeapon = configWeapon;
		    if (m_configWeapon == null)
		        return;
		    // TujianModel wins when set; otherwise MPModel is used.
		    string sModel = ExtendFuncHelper.IsNullOrEmpty(m_configWeapon.TujianModel) ? m_configWeapon.MPModel : m_configWeapon.TujianModel;
		    // If the current instance already has this name, nothing below runs, so size, position
		    // and materials from the new config are not reapplied.
		    bool needChange = m_tranWeapon == null || m_tranWeapon.name != sModel;
		    if (needChange)
		    {
		        ResourceManager.LoadModelRef("Weapons/" + sModel, delegate(GameObject resWeapon)
		        {
		            // The callback reads m_configWeapon when it runs, so it applies whichever
		            // config was set last.
		            if(WorldManager.singleton != null && WorldManager.singleton.fightEntered)
		                return;
		            if (m_tranWeapon)
		            {
		                MonoBehaviour.DestroyImmediate(m_tranWeapon.gameObject);
		            }

		            // A DetailSize of 0 means unset and falls back to 0.5, the same size Init
		            // uses.
		            m_weaponCamera.orthographicSize = Mathf.Approximately(m_configWeapon.DetailSize, 0) ? 0.5f : m_configWeapon.DetailSize;
		            m_tranWeapon = (MonoBehaviour.Instantiate(resWeapon)
		                as GameObject).transform;
		            // Drops the "(Clone)" suffix Unity adds, so the name test in UpdateMode can
		            // match the model name.
		            m_tranWeapon.name = resWeapon.name;
		            // A zero DetailPos or DetailRotation counts as unset, giving position
		            // (2000,0,0) or rotation (0,90,0).
		            m_tranWeapon.localPosition = m_configWeapon.DetailPos == Vector3.zero
		                ? new Vector3(2000f, 0f, 0f) : m_configWeapon.DetailPos;
		            m_tranWeapon.localRotation = Quaternion.Euler(m_configWeapon.DetailRotation == Vector3.zero
		                ? new Vector3(0f, 90f, 0f) : m_configWeapon.DetailRotation);

		            ExtendFuncHelper.CallBackBool<GameObject> checker = delegate(GameObject child)
		            {
		                string sName = child.name.ToLower();
		                // Children whose lowercase name starts with "effect" return false before
		                // any material is touched.
		                if (sName.ToLower().StartsWith("effect")) return false;
		                Renderer r = child.GetComponent<Renderer>();
		                if (r != null)
		                {
		                    Material srcMat = null;
		                    Material mat = r.material;
		                    if (m_tranWeapon.name.IndexOf("Crystal", StringComparison.OrdinalIgnoreCase) != -1)
		                    {
		                        srcMat = ResourceManager.LoadMaterial("mat_tujian_weapon_crystal");
		                        // In AssetBundle mode the loaded material is copied, so SetColor
		                        // and mainTexture below change only the copy.
		                        if (ResourceManager.m_loadMode == ELoadMode.AssetBundle)
		                            srcMat = GameObject.Instantiate(srcMat) as Material;
		                    }
		                    else
		                    {
		                        srcMat = ResourceManager.LoadMaterial("mat_tujian_weapon");
		                        if (ResourceManager.m_loadMode == ELoadMode.AssetBundle)
		                            srcMat = GameObject.Instantiate(srcMat) as Material;
		                        ExtendFuncHelper.CopyPropTexFrom(srcMat, mat, "_FlowTex");
		                        ExtendFuncHelper.CopyPropColorFrom(srcMat, mat, "_FlowColor");
		                        ExtendFuncHelper.CopyPropFloatFrom(srcMat, mat, "_FlowDir_X");
		                        ExtendFuncHelper.CopyPropFloatFrom(srcMat, mat, "_FlowDir_Y");
		                        ExtendFuncHelper.CopyPropFloatFrom(srcMat, mat, "_FlowSpeed");
		                        ConfigItemWeaponLine weaponLine = GlobalConfig.configWeapon.GetLine(m_configWeapon.ID);
		                        // FlowTexColor must hold exactly three 0–255 values; for example
		                        // {255,128,0} becomes (1, 0.502, 0), and pure white is not
		                        // applied.
		                        if (weaponLine != null && weaponLine.FlowTexColor.Length == 3)
		                        {
		                            Color flowColor = new Color((float)weaponLine.FlowTexColor[0]/255, (float)weaponLine.FlowTexColor[1]/255,
		                                (float)weaponLine.FlowTexColor[2]/255);
		                            if (flowColor != Color.white && srcMat.HasProperty("_FlowColor"))
		                                srcMat.SetColor("_FlowColor", flowColor);
		                        }
		                    }

		                    // The new material keeps the model's own main texture.
		                    srcMat.mainTexture = mat.mainTexture;
		                    r.material = srcMat;

		                }
		                return true;
		            };
		            ExtendFuncHelper.VisitChild(m_tranWeapon, checker, true);

		        }, false);
		    }

		}

		/// <summary>
		/// A drag of dx = 10 turns the model by -3 degrees about the vertical axis through
		/// (m_rotationCenter,0,0).
		/// </summary>
		public static void Rotation(float dx)
		{
			if (m_tranWeapon)
				m_tranWeapon.RotateAround(new Vector3(m_rotationCenter, 0, 0), Vector3.up, -dx * 0.3f);
		}

		public static void Destroy()
		{
			if(m_weaponCamera)
				MonoBehaviour.Destroy(m_weaponCamera.gameObject);
			if(m_tranWeapon)
				MonoBehaviour.Destroy(m_tranWeapon.gameObject);

		}
	}
}
