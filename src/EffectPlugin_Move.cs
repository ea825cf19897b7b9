/*
 * After Play, moves the object along its forward axis at speed units per second until timeOut
 * seconds pass or distance is covered, then stops and calls the callback set by
 * SetMoveCompleteCallBack.
 */
using UnityEngine;

public class EffectPlugin_Move: MonoBehaviour
{
	public float     timeOut;	
	public float     distance;	
	public float     speed;
	
	private bool	m_bPlayinging;
	private System.Action m_funCallBack;
	
	private float   m_fMoveDis;
	private float   m_fTick;
	
	private Transform m_trans;
	
	
	void Start () 
	{
		m_trans = this.gameObject.transform;	
	}
	
	public void Reset()
	{
		m_funCallBack = null;	
	}
	
	public void Play()
	{
		m_bPlayinging = true;
		m_fMoveDis	=	0.0f ;
		m_fTick	=	0.0f;
		enabled = true;
	}
	
	public void Stop()
	{
		m_bPlayinging = false;
		enabled = false;
	}
	
	public void SetMoveCompleteCallBack(System.Action funCallBack)
	{
		m_funCallBack = funCallBack;	
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (!m_bPlayinging) return;
		
		m_fTick += Time.deltaTime;
		
		float moveDis = Time.deltaTime * speed ;
		
		m_fMoveDis += moveDis;
		
		// The frame that reaches either limit does not move the object.
		if(m_fTick > timeOut || m_fMoveDis >= distance )
		{
			m_bPlayinging = false;
			// Without a callback the component stays enabled, and Update returns early on the
			// cleared flag.
			if(m_funCallBack != null )
			{
				enabled = false;
				m_funCallBack();	
			}
			return;	
		} 
		
		m_trans.position += m_trans.forward * moveDis;
	}
}
