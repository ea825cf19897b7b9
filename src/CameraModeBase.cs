/*
 * Base for camera modes. Run stores height and distance for subclasses, and the stop, drag,
 * rotate, late-update and direction hooks do nothing by default.
 */
using UnityEngine;

internal class CameraModeBase{
	
	protected float 		m_height 	= 0.0f;			//相机与对象高度差
	protected float 		m_distance 	= 0.0f;			//相机与对象距离
	
	protected bool			m_bIsDragable = false;
	
	
	public void Run(float height, float distance)
	{
		m_height		= height;
		m_distance 		= distance;		
	}
	
	public virtual void Stop()
	{	
	}
	
	public virtual void OnDrag(float x, float y)
	{
	}
	
	public virtual void OnRotate(float x, float y)
	{
	}
	public virtual void LateUpdate()
	{
	}
	
	public virtual void SetDir(Vector3 dir)
	{
	}
}
