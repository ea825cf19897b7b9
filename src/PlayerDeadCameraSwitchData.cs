/*
 * Field-only holder for death-camera data: positions, killer, model, animation and display flags.
 */
using UnityEngine;

public class PlayerDeadCameraSwitchData
{
	public Vector3 pos;
	public Vector3 face;
	public Vector3 killerPos;
	public BasePlayer killer;
	public string model;
	public string deadAni;
	public bool isShowModel;
	public bool isSimpleDeadAni;
	public bool isShake;
	public bool isLoaded;
	public float deadDisappearTime;
}
