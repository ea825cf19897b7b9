using System;
using System.Collections.Generic;
using Order = System.Int32;
using Order_list = System.Collections.Generic.List<System.Int32>;
using Dword = System.Int32;
using Dword_list = System.Collections.Generic.List<System.Int32>;
using Qword = System.Int64;
using Str = System.String;
using Vector3 = UnityEngine.Vector3;

/// <summary>获胜阵营结算数据</summary>
public class p_camp_result
{

    /// <summary>死亡数</summary>
    public int death;

    /// <summary>阵营id</summary>
    public int camp;

    /// <summary>击杀数</summary>
    public int kill;

    /// <summary>获胜数</summary>
    public int win;
	
}
