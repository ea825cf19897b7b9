/*
 * Drives one hit-indicator image: it stays unchanged for one second, then over the next second
 * fades out while being placed and rotated from the attack position. Active reports whether the
 * indicator should be kept, and Destory removes its GameObject once Active returns false.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public partial class PanelBattle: BasePanel
{

	private partial class BeHitObj
	{
		private const float beHitAnimTime = 1;
		private const float imgAlphaShowTime = 1;

		public BeHitObj(GameObject go, Vector3 pos)
		{
			m_goBeHit = go;
			attackPos = pos;
			m_fStartTime = Time.realtimeSinceStartup;

			m_img = m_goBeHit.GetComponent<Image>();
			// Raycasts pass through, so the indicator never takes clicks meant for controls
			// beneath it.
			CanvasGroup cg = m_img.gameObject.AddComponent<CanvasGroup>();
			cg.interactable = true;
			cg.blocksRaycasts = false;
		}

		public bool Active()
		{
			// Time past the one-second hold. For example, 1.25 s after creation gives 0.25, so
			// alpha becomes 0.75; at 2 s or later the method returns false.
			float passTime = Time.realtimeSinceStartup - m_fStartTime - beHitAnimTime;
			if (passTime <= 0)
			{
				return true;
			} else if (passTime >= imgAlphaShowTime)
			{
				return false;
			}
			else
			{
				Color colorTmp = m_img.color;
				colorTmp.a = (imgAlphaShowTime - passTime)/ imgAlphaShowTime;
				m_img.color = colorTmp;

				float fAttackAngle = CalcAttackAngle(attackPos);
				Vector2 vec;
				CalcBeHitPos(fAttackAngle, out vec);
				RectTransform trans = m_goBeHit.GetComponent<RectTransform>();
				trans.anchoredPosition = vec;
				trans.localEulerAngles = new Vector3(0, 0, fAttackAngle);
				return true;
			}
		}

		public void Destory()
		{
			UnityEngine.Object.Destroy(m_goBeHit);
		}
	}

	/// <summary>
	/// 受击方位图片类
	/// </summary>
	private class RedObj
	{
		public Image m_imgRed;
		public float m_fTime;//开始显示时间
	}

	/// <summary>
	/// 摇杆点击按钮定义(双击和单击)
	/// </summary>
	enum JUMP_BUTTON_DEFINE
	{
		DOUBLEB = 0,
		SINGLEB = 1,
	}
}
