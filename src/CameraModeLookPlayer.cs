/*
 * Holds the camera behind a fixed center, on the side away from a tracked player, looking at the
 * player. Run places it there, raised by the height. Each LateUpdate swings the camera around the
 * center to follow the player, pulls it in front of obstacles and applies any active shake.
 */
using UnityEngine;

internal class CameraModeLookPlayer : CameraModeBase
{
	static CameraModeLookPlayer ms_instance = null;
	
	Vector3 		m_centerPos;	//旋转中心	
	BasePlayer 		m_player 	= null;
	
	public static CameraModeLookPlayer GetInstance()
	{
		if (ms_instance == null)
		{
			ms_instance = new CameraModeLookPlayer();
		}
		
		return ms_instance;
	}
	
	public void Run(Vector3 centerPos, BasePlayer player, float deltaHeight, float distance)
	{	
		base.Run(deltaHeight, distance);
		
		m_centerPos = centerPos;
		
		m_player = player;
		
		// Horizontal offset from distance and height, as in the fixed-point mode; with no player,
		// only the look direction is set.
		float slope = Mathf.Sqrt(Mathf.Pow(m_distance, 2) - Mathf.Pow(m_height, 2));
		if(player != null)
		{
			Vector3 dir = -Vector3.Normalize(player.position - centerPos);
			SceneCamera.singleton.position = centerPos + dir * slope + new Vector3(0, m_height, 0);
		}
		SceneCamera.singleton.LookAt(centerPos);
		
	}
	
	public override void Stop()
	{
		base.Stop();
		
		m_player = null;
	}
		
	/// <summary>
	/// Dragging has no effect in this mode.
	/// </summary>
	public override void OnDrag(float x, float y)
	{		
	}
	
	public override void LateUpdate()
	{	
		if (m_player == null || m_player.serverData == null)
		{
			return;
		}
		
		Vector3 dir = VectorHelper.NormalizeXZ(m_player.position - m_centerPos);
		
		Vector3 v = m_centerPos - SceneCamera.singleton.position;

		float angle = VectorHelper.AngleXZ(v, dir);
		
		if(angle >= 0.0f)
		{
			angle = Vector3.Cross(v,dir).y >= 0.0f ? angle : -angle;
			
			SceneCamera.singleton.RotateAround(m_centerPos, Vector3.up, angle);
			
			RaycastHit hit;
			float distance = m_distance;
			//射线检测碰撞计算相机最终位置
			if( Physics.Raycast(m_centerPos, -dir, out hit, m_distance, GameSetting.LAYER_MASK_BUILDING | GameSetting.LAYER_MASK_DMM_PLAYER | GameSetting.LAYER_MASK_AIR_WALL))
			{
				// Keeps 0.3 clear of the obstacle, but never closer to the center than the center
				// itself.
				distance =  (hit.distance - 0.3f);
				distance = distance < 0.0f? 0.0f : distance;
			}
			
			SceneCamera.singleton.position = m_centerPos - dir * distance;
		}
		SceneCamera.singleton.LookAt(m_player.headPos);
		
		if(SceneCamera.singleton.cameraShake.isShake)
		{
			SceneCamera.singleton.cameraShake.Shake();
		}
	}

}
