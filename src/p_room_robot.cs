/// <summary>
/// Plain record holding a robot's id, type, name and camp number.
/// </summary>
class p_room_robot {
	public int id;
	public string type;
	public string name;
	public int camp;
}
