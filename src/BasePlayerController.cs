/*
 * Base Unity component for player controllers. It caches its GameObject and Transform in Awake and
 * OnEnable, drops them in Release, and starts the jump status at JUMP_STATUS_COMPLETE. The update,
 * gravity, jump, pitch and head-scale methods are empty virtuals for subclasses to fill.
 */
using UnityEngine;

public class BasePlayerController:MonoBehaviour
{
	protected const int JUMP_STATUS_UP = 1;
	protected const int JUMP_STATUS_DOWN = 2;
	protected const int JUMP_STATUS_COMPLETE = 3;
	/// <summary>
	/// Jump status held in VtfIntCls and reached through jumpStatus. The setter accepts any int,
	/// not only the three constants.
	/// </summary>
	protected VtfIntCls m_jumpStatus = new VtfIntCls ();
	protected bool m_released = false;

	private BasePlayer m_kPlayer;

	virtual public void Awake ()
	{
		m_go = gameObject;
		m_trans = transform;

		m_jumpStatus.val = JUMP_STATUS_COMPLETE;
	}

	virtual public void OnEnable ()
	{
		m_go = gameObject;
		m_trans = transform;
	}

	/// <summary>
	/// Sets m_released and clears the cached references. ReActive clears the flag but does not
	/// restore m_go or m_trans; OnEnable is what refills them.
	/// </summary>
	virtual public void Release ()
	{
		m_released = true;
		m_go = null;
		m_trans = null;
	}

	virtual public void BindPlayer(BasePlayer kBP)
	{
		m_kPlayer = kBP;
	}

	protected GameObject m_go;
	protected Transform m_trans;

	protected virtual void Update ()
	{
	}

	protected virtual void UpdateGravity ()
	{
	}

	protected virtual void UpdateJump ()
	{
	}

	virtual public void StartJump ()
	{
	}

	virtual public void JumpComplete ()
	{
	}

	public int jumpStatus{
		get{ return m_jumpStatus.val;}
		set{ m_jumpStatus.val = value;}
	}

	virtual public void SetPitchAngle(float angle, float tweenTime)
	{

	}

	virtual public void SetHeadScale(float scale)
	{
		
	}

	virtual public void ReActive()
	{
		m_released = false;
	}
}
