/*
 * Keeps the scene camera orbiting a fixed point raised by the height offset. Run places the
 * camera, and OnDrag orbits it with the pitch held between 20 and 80 degrees from vertical.
 * LateUpdate pulls the camera back to m_distance from the center, or in front of whatever a ray
 * hits first.
 */
using UnityEngine;

internal class CameraModeFixPoint : CameraModeBase
{
	
	static CameraModeFixPoint ms_instance = null;
	
	Vector3 m_centerPos;	//旋转中心	
	
	public static CameraModeFixPoint GetInstance()
	{
		if (ms_instance == null)
		{
			ms_instance = new CameraModeFixPoint();
		}
		
		return ms_instance;
	}
	
	public void Run(Vector3 centerPos, Vector3 forward, float deltaHeight, float distance)
	{			
		base.Run(deltaHeight, distance);
		
		m_centerPos = centerPos + new Vector3(0, m_height, 0);
		
		// Horizontal leg from a straight-line distance and a height, so distance must be at least
		// height; distance 5 and height 3 give 4. The camera is placed from the unraised
		// centerPos.
		float slope = Mathf.Sqrt(Mathf.Pow(m_distance, 2) - Mathf.Pow(m_height, 2));
		
		Vector3 dir = -Vector3.Normalize(forward);
		
		SceneCamera.singleton.position = centerPos + dir * slope;
		SceneCamera.singleton.LookAt(centerPos);
		
	}
		
	public override void OnDrag(float x, float y)
	{		
		if (SceneCamera.singleton == null)
		{
			return;
		}
		
		Vector3 centerPos = m_centerPos;
		Vector3 v = SceneCamera.singleton.position - centerPos;
		float initAngleY = Vector3.Angle(v, Vector3.up);
				
		
		const float angleMin = 20.0f;
		const float angleMax = 80.0f;
		
		// Outside the range, only a move back toward it is allowed, and the step is cut to stop at
		// the bound. For example, angle 70 with y 15 becomes y 10 and ends at 80.
		if( (initAngleY > angleMin && initAngleY < angleMax) || 
		    (initAngleY <= angleMin && y > 0) ||
		    (initAngleY >= angleMax && y < 0) )
		{
			if( y + initAngleY > angleMax)
			{
				y = angleMax - initAngleY;
			}
			else if( y + initAngleY < angleMin)
			{
				y = angleMin - initAngleY;
				
			}
			
			SceneCamera.singleton.RotateAround (centerPos, 
									   			-SceneCamera.singleton.right, 
									   			y);
		}
	
		
		SceneCamera.singleton.RotateAround (centerPos, 
									   			Vector3.up, 
									   			x * 0.2f);
		
				
		//调整相机朝向
		SceneCamera.singleton.LookAt(centerPos);	
	}
		
	
	public override void LateUpdate()
	{	
		Vector3 dir = Vector3.Normalize(SceneCamera.singleton.position - m_centerPos);
		
		RaycastHit hit;
		
		//射线检测碰撞计算相机最终位置
		Vector3 targetPos;
		if( Physics.Raycast(m_centerPos, dir, out hit, m_distance, GameSetting.LAYER_MASK_BUILDING | GameSetting.LAYER_MASK_DMM_PLAYER | GameSetting.LAYER_MASK_AIR_WALL))
		{
			// Stops 0.3 short of the obstacle, or at the hit point itself when backing off would
			// pass the center.
			targetPos = hit.point - dir * 0.3f;
			if( Vector3.Distance(hit.point, targetPos) > Vector3.Distance(hit.point, m_centerPos))
			{
				targetPos = hit.point;
			}
		}
		else
		{
			targetPos = m_centerPos + dir * m_distance;
		}	
		
		SceneCamera.singleton.position = targetPos;
		SceneCamera.singleton.LookAt(m_centerPos);
	}
}
