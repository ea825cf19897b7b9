/*
 * Attaches the scene camera to a player's camera slot and keeps the slot orbiting the player's
 * head. Run parents the camera, optionally resets the slot behind the player, then places it.
 * OnDrag and OnRotate turn the slot around the head with the pitch held between 10 and 170 degrees
 * from vertical, and OnRotate also turns the player. LateUpdate and SetDir put the slot at
 * m_distance along its current direction, or in front of a building or air wall. Stop detaches the
 * camera and clears the references the other methods need.
 */
using UnityEngine;

internal class CameraModeFollowPlayer : CameraModeBase
{
	static CameraModeFollowPlayer ms_instance = null;
	
	BasePlayer 		m_player 	= null;
	Transform       m_cameraSlot = null;
	
	public static CameraModeFollowPlayer GetInstance()
	{
		if (ms_instance == null)
		{
			ms_instance = new CameraModeFollowPlayer();
		}
		
		return ms_instance;
	}
	
	public void Run(BasePlayer player, float height, float distance,bool isDragable,bool isReLocal)
	{		
		// The stored distance is the straight-line one, so a horizontal 4 and a height 3 give 5.
		float slope = Mathf.Sqrt(Mathf.Pow(distance, 2) + Mathf.Pow(height, 2));	
		
		base.Run(height, slope);
		
		m_player 	= player;
		m_bIsDragable = isDragable;
		
		m_cameraSlot = player.sceneCameraSlot;
		// Parenting keeps the camera's world position; from here on, the other methods move the
		// slot rather than the camera.
		SceneCamera.singleton.SetParent(m_cameraSlot, true);
		if (isReLocal)
		{
			m_cameraSlot.localPosition = new Vector3(0, height, -distance);
			OnRotate(0,GameSetting.FOLLOW_PLAYER_DEFAULT_VERTICAL_ROTATE);
		}
		m_cameraSlot.LookAt(m_player.headPos);
		
		LateUpdate();
	}
	
	public override void Stop()
	{
		base.Stop();
		// Detaches only if the camera is still under this mode's slot.
		if (SceneCamera.singleton.parent == m_cameraSlot)
		{
			SceneCamera.singleton.SetParent(null, false);
		}
		
		m_player 	= null;
		m_cameraSlot = null;
	}
	
	public override void OnDrag(float x, float y)
	{		
		if (m_player == null || m_player.serverData == null || m_cameraSlot == null || !m_bIsDragable)
		{
			return;
		}
		
		Vector3 centerPos = m_player.headPos;
		Vector3 v = m_cameraSlot.position - centerPos;
		float initAngleY = Vector3.Angle(v, Vector3.up);
		
		// Drag input is scaled by 0.2 and inverted; a rotation about right changes the angle by
		// -verticalRotate. Example: angle 165 and y 50 give -10, which would reach 175, so it is
		// cut to -5 and the angle ends at 170.
		float verticalRotate = -y * 0.2f;	   	
		
		const float angleMin = 10.0f;
		const float angleMax = 170.0f;
		
		if( (initAngleY > angleMin && initAngleY < angleMax) || 
		    (initAngleY <= angleMin && verticalRotate < 0) ||
		    (initAngleY >= angleMax && verticalRotate > 0) )
		{
			if( -verticalRotate + initAngleY > angleMax)
			{
				verticalRotate = initAngleY - angleMax;
			}
			else if( -verticalRotate + initAngleY < angleMin)
			{
				verticalRotate = initAngleY - angleMin;
			}
			
			m_cameraSlot.RotateAround (centerPos, 
									   m_cameraSlot.right, 
									   verticalRotate);
		}
		m_cameraSlot.RotateAround (centerPos, 
									   Vector3.up, 
									   x * 0.2f);
		m_cameraSlot.LookAt(m_player.headPos);
	}
		
	public override void OnRotate(float x, float y)
	{		
		if(m_player == null || (x == 0.0f && y == 0.0f) )
		{
			return;
		}
		
		Vector3 centerPos = m_player.headPos;
		Vector3 v = m_cameraSlot.position - centerPos;
		float initAngleY = Vector3.Angle(v, Vector3.up);
				
		
		const float angleMin = 10.0f;
		const float angleMax = 170.0f;
		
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
			
			m_cameraSlot.RotateAround (centerPos, 
									   -m_cameraSlot.right, 
									   y);
		}
		
		//调整相机朝向
		m_cameraSlot.LookAt(centerPos);
		
		// Horizontal input also yaws the player itself by x degrees.
		m_player.transform.Rotate (Vector3.up, x);	
	}
	
	public override void LateUpdate()
	{	
		if (m_player.gameObject == null || m_cameraSlot == null)
		{
			return;
		}
		
		Vector3 dir = Vector3.Normalize(m_cameraSlot.position - m_player.headPos);
		
		SetDir(dir);
	}
	
	public override void SetDir(Vector3 dir)
	{
		Vector3 headPos = m_player.headPos;
		RaycastHit hit;

		Vector3 targetPos;
		//射线检测碰撞计算相机最终位置
		if( Physics.Raycast(headPos, dir, out hit, m_distance, GameSetting.LAYER_MASK_BUILDING | GameSetting.LAYER_MASK_AIR_WALL))
		{
			// Backs off 0.3 from the hit, or stays at the hit point when that would pass the head;
			// players are not in this ray's mask.
			targetPos = hit.point - dir * 0.3f;
			
			if( Vector3.Distance(hit.point, targetPos) > Vector3.Distance(hit.point, m_player.headPos))
			{
				targetPos = hit.point;
			}
		}
		else
		{
			targetPos = headPos + dir * m_distance;
		}
		
		m_cameraSlot.position = targetPos;
		m_cameraSlot.LookAt(headPos);
	}
}
