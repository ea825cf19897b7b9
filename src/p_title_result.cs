using System;
using System.Collections.Generic;
using Order = System.Int32;
using Order_list = System.Collections.Generic.List<System.Int32>;
using Dword = System.Int32;
using Dword_list = System.Collections.Generic.List<System.Int32>;
using Qword = System.Int64;
using Str = System.String;
using Vector3 = UnityEngine.Vector3;


/// <summary>称号结算数据</summary>
public class p_title_result
{

    /// <summary>17000001:MVP 17000002:杀手 17000003:死神</summary>
    public string title;

    /// <summary>player-id</summary>
    public int player_id;
	
}
