/*
 * Resizes a player's capsule trigger about once a second so it covers a similar screen size
 * whatever its distance from the camera. The scale factor grows with camera distance, using the
 * camera's field of view, a configured height and half the UI resolution height. Radius and height
 * each keep a configured minimum. Init must supply the player, or Update returns early.
 */
using UnityEngine;
//角色范围活动内才 自动锁定
public class AutoAimSpace : MonoBehaviour {

	//时间间隔(s)
	const float UPDATE_INTERVAL = 1f;
	
	CapsuleCollider m_collider;
	//collider的默认
	float m_radius;
	float m_height;
	
	float m_minRadius;
	float m_minHeight;
	
	float m_tick;

    Transform m_tran;

	//fov的tan值
	float m_fovTan;
	//实际高度的一半
	float m_f1;
	
	BasePlayer m_player;


	// Use this for initialization
	void Start () {
		//策划提的  要求尽力减少性能消耗 从配置里读
		float height = ConfigManager.GetConfig<ConfigRoleConst>().m_dataArr[0].autoAimTargetHeight;
		m_minRadius = ConfigManager.GetConfig<ConfigRoleConst>().m_dataArr[0].autoAimColliderRadius;
		m_minHeight = ConfigManager.GetConfig<ConfigRoleConst>().m_dataArr[0].autoAimColliderHeight;
		//在距离出生点,触发器中心位置，离摄像机height米处，触发器实际高度
		m_fovTan = Mathf.Tan(SceneCamera.singleton.camera.fieldOfView*0.5f*Mathf.PI/180) * height;
		//触发器实际高度的一半
		m_f1 = UIManager.m_resolution.y * 0.5f;
		m_tran = transform.parent;

		m_collider = GetComponent<CapsuleCollider>();
		m_collider.center = new Vector3(0, 0.8f, 0);

		//默认值
		m_radius = 0.39f;
		m_height = 1f;
	}

	public void Init(BasePlayer player) {
		m_player = player;
	}

    void Update()
	{
		//减少性能消耗,这个触发器控制方法 时间间隔，隔判
		if (Time.timeSinceLevelLoad - m_tick < UPDATE_INTERVAL)
		{
			return;
		}
		m_tick = Time.timeSinceLevelLoad;
		//不属于玩家的不该有触发器，被超出回收范围的不需要
		if (m_tran == null || m_collider == null || SceneCamera.singleton == null || m_player == null || !m_player.alive || !m_player.isRendererVisible || MainPlayer.singleton == null || !MainPlayer.singleton.alive)
		{
			return;
		}

		// World size covered by one screen pixel at this distance, times the configured height,
		// used to scale the default radius and height.
		float k = m_fovTan * (m_tran.position - SceneCamera.singleton.position).magnitude / m_f1;

		//距离比较远就不管了，性能消耗太大
		if(k > 1000) return;

		//将屏幕上的像素大小转化为世界坐标大小
		m_collider.radius = Mathf.Max(m_minRadius, m_radius * k);
		m_collider.height = Mathf.Max(m_minHeight, m_height * k);
	}
}
