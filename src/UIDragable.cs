/*
 * Makes a UI element draggable inside its parent rect and, while selected, scalable by a
 * two-finger pinch. Start hooks pointer-down and drag handlers. OnPointerDown records an anchor,
 * OnDrag moves the element by the pointer's offset from that anchor, and Clamp keeps it inside the
 * parent. Update accumulates a scale delta from the change in finger distance, and LateUpdate
 * applies it within the min and max scale and resets it each frame.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class UIDragable : MonoBehaviour 
{
	/// <summary>
	/// Bounds for each scale axis applied in LateUpdate; they can be changed through minLocalScale
	/// and maxLocalScale.
	/// </summary>
	float m_fMinLocalScale = 0.2f;
	float m_fMaxLocalScale = 2.0f;

	RectTransform m_parentRectTransform;
	Vector3 m_originalLocalPosition;
	Vector2 m_originalPointerPosition;
	int m_iOriginalPointerId;

	Vector2 m_posLastFingle1;
	Vector2 m_posLastFingle2;

	/// <summary>
	/// Per-frame scale change added in Update and consumed and zeroed in LateUpdate.
	/// </summary>
	float m_fAddLocalSize;

	bool  m_bSelected;


	// Use this for initialization
	void Start () 
	{
		// Pointer positions and clamping are computed in this parent's local rect space.
		m_parentRectTransform = gameObject.transform.parent as RectTransform;

		UGUIUpDownHandler.Get(gameObject).onPointerDown += OnPointerDown;
		UGUIDragHandler.Get(gameObject).onDrag += OnDrag;
	}

	public void OnPointerDown(GameObject target, PointerEventData eventData)
	{
		PointerEventData data = eventData;
		m_originalLocalPosition = gameObject.transform.localPosition;
		m_iOriginalPointerId = data.pointerId;
		RectTransformUtility.ScreenPointToLocalPointInRectangle(m_parentRectTransform, data.position, data.pressEventCamera, out m_originalPointerPosition);
	}

	public void OnDrag(GameObject target, PointerEventData data)
	{
		// Dragging is ignored while more than one finger is down, so a pinch does not also move
		// the element.
		if(Input.touches.Length > 1)    return;

		PointerEventData cThisData = data as PointerEventData;

		if (cThisData.pointerDrag == null)
			return;

		Vector2 localPointerPosition;
		RectTransformUtility.ScreenPointToLocalPointInRectangle(m_parentRectTransform, cThisData.position, cThisData.pressEventCamera, out localPointerPosition);

		// If a different pointer drives the drag, the anchor is reset to it so the element does
		// not jump.
		if (cThisData.pointerId != m_iOriginalPointerId)
		{
			m_iOriginalPointerId = cThisData.pointerId;
			m_originalLocalPosition = gameObject.transform.localPosition;
			m_originalPointerPosition = localPointerPosition;
		}

		// Example: anchored pointer at (10,10) and element at (100,0); the pointer now at (30,5)
		// moves the element to (120,-5).
		Vector3 offsetToOriginal = localPointerPosition - m_originalPointerPosition;
		gameObject.transform.localPosition = m_originalLocalPosition + offsetToOriginal;

		Clamp();
    }


	void Clamp()
	{
		RectTransform transform = gameObject.transform as RectTransform;
		Vector3 pos = transform.localPosition;

		// Both half extents use localScale.x. Example: width 200, height 100 and scale 0.5 give
		// half sizes 50 and 25, so a parent min of (-400,-300) becomes (-350,-275).
		float halfWidth = transform.rect.width / 2 * transform.localScale.x;
		float halfHeight = transform.rect.height / 2 * transform.localScale.x;
		Vector2 halfOffsetVec = new Vector2(halfWidth, halfHeight);

		Vector3 minPosition = m_parentRectTransform.rect.min + halfOffsetVec;
		Vector3 maxPosition = m_parentRectTransform.rect.max - halfOffsetVec;

		pos.x = Mathf.Clamp(pos.x, minPosition.x, maxPosition.x);
		pos.y = Mathf.Clamp(pos.y, minPosition.y, maxPosition.y);

		transform.localPosition = pos;
	}

	void Update()
	{
		if(Input.touches.Length > 1)
		{
			Touch touch1 = Input.GetTouch(0);
			Touch touch2 = Input.GetTouch(1);

			if(m_bSelected)
			{
				Logger.Log("XXXXXXXXXX  touch in me XXXXXXXXXXX");

				// Each frame with a moving finger adds or subtracts 0.01, judged against the
				// finger positions stored on the previous selected two-touch frame.
				if((touch1.phase == TouchPhase.Moved)||(touch2.phase == TouchPhase.Moved))
				{
					if(IsEnlarge(m_posLastFingle1, m_posLastFingle2, touch1.position, touch2.position))
					{
						Logger.Log("XXXXXXXXXX make to large XXXXXXXXXXX");
						m_fAddLocalSize += 0.01f;
					}
					else
					{
						Logger.Log("XXXXXXXXXX make to small XXXXXXXXXXX");
						m_fAddLocalSize -= 0.01f;
					}
				}

				m_posLastFingle1 = touch1.position;
				m_posLastFingle2 = touch2.position;				
			}
		}
	}

	void LateUpdate()
	{
		if(Input.touchCount > 1)
		{
			Touch touch1 = Input.GetTouch(0);
			Touch touch2 = Input.GetTouch(1);

			if(m_bSelected)
			{
				Transform cThisPlane = gameObject.transform;
				Vector3 localscale = cThisPlane.localScale;

				// All three axes get the same delta and are clamped separately; for example 1.995
				// plus 0.01 is capped at 2.0.
				float fTmpX = localscale.x + m_fAddLocalSize;
				if(fTmpX > m_fMaxLocalScale)
				{
					fTmpX = m_fMaxLocalScale;
				}
				else if(fTmpX < m_fMinLocalScale)
				{
					fTmpX = m_fMinLocalScale;
				}

				float fTmpY = localscale.y + m_fAddLocalSize;
				if(fTmpY > m_fMaxLocalScale)
				{
					fTmpY = m_fMaxLocalScale;
				}
				else if(fTmpY < m_fMinLocalScale)
				{
					fTmpY = m_fMinLocalScale;
				}

				float fTmpZ = localscale.z + m_fAddLocalSize;
				if(fTmpZ > m_fMaxLocalScale)
				{
					fTmpZ = m_fMaxLocalScale;
				}
				else if(fTmpZ < m_fMinLocalScale)
				{
					fTmpZ = m_fMinLocalScale;
				}


				localscale.x = fTmpX;
				localscale.y = fTmpY;
				localscale.z = fTmpZ;
				
				cThisPlane.localScale = localscale;

				string cStrTmp = string.Format("XXXXXXXXXX change localScale delta:{0} XXXXXXXXXXX",m_fAddLocalSize);
				Logger.Log(cStrTmp);
			}
		}

		// Reset every frame, with or without touches, so a delta never carries into the next
		// frame.
		m_fAddLocalSize = 0;
	}

	bool ScreenPointIsInSelf(Vector2 first,Vector2 second)
	{
		// Both points must fall in the rect, as tested against Camera.main.
		if (RectTransformUtility.RectangleContainsScreenPoint(transform as RectTransform, first, Camera.main)
			&& RectTransformUtility.RectangleContainsScreenPoint(transform as RectTransform, second, Camera.main))
		{
			return true;
		}

		return false;
	}

	bool ScreenPointIsRect(Vector2 point)
	{
		RectTransform m_rectTransform = transform as RectTransform;

		// The rect is built from the world position minus half of sizeDelta, treating the position
		// as the rect's center.
		Vector2 origin = (Vector2)m_rectTransform.transform.position - m_rectTransform.sizeDelta / 2;
		//屏幕上的正方形
		Rect screenRect = new Rect(origin.x, origin.y, m_rectTransform.sizeDelta.x, m_rectTransform.sizeDelta.y);
		
		if (screenRect.Contains(point))
		{
			return true;
		}

		return false;
	}

	bool IsEnlarge(Vector2 oP1, Vector2 op2, Vector2 nP1, Vector2 nP2)
	{
		float oDis = Vector2.Distance(oP1, op2);
		float nDis = Vector2.Distance(nP1, nP2);

		// Only a strictly larger distance counts as enlarging; an unchanged distance returns
		// false, and Update then shrinks.
		if(nDis>oDis)
			return true;

		return false;
	}


	/** Getters and Setters **/
	public bool selected
	{
		// Pinch scaling in Update and LateUpdate runs only while this is true.
		get {   	return m_bSelected;		}
		set {   	m_bSelected = value;	}
	}

	public float minLocalScale
	{
		get{        return m_fMinLocalScale;               }
		set{        m_fMinLocalScale = value;              }
	}

	public float maxLocalScale
	{
		get{      return m_fMaxLocalScale; }
		set{        m_fMaxLocalScale = value; }
	}
}
