
/*
 * Plain field container; part defaults to -2 and killByMyself to -1.
 */
using UnityEngine;

public class HarmInfo{

	public int beActorId;
	public long pid;
	public int harm;
	public string beActorName;
	public bool die;
	public int part = -2; 
	public int killByMyself = -1;
}
