/*
 * Holds a dictionary that maps display property keys to fixed label strings, built once in the
 * constructor. GetDispPropName reads from this dictionary. The rows from ConfigBase hold
 * TDPropInfo entries keyed by "ID". The labels are separate from those rows, so the lookup never
 * reads m_dataArr.
 */
using System.Collections.Generic;

public class ConfigPropDef : ConfigBase<TDPropInfo>
{
    private Dictionary<string, string> _disp_prop_map;

    public ConfigPropDef()
        : base("ID")
    {
        _disp_prop_map = new Dictionary<string, string>();
        // Several keys share one label. DispDamage, DispNearDamage and DispAttackForce all map to
        // the same text, and DispAttackArea and DispDamageArea share another.
        _disp_prop_map["DispDamage"       ] = "Урон";
        _disp_prop_map["DispShootSpeed"   ] = "Скорос.";
        _disp_prop_map["DispWeight"       ] = "Мобильн.";
        _disp_prop_map["DispAccuracy"     ] = "Точнос.";
        _disp_prop_map["DispRecoil"       ] = "Стабиль.";
        _disp_prop_map["DispFireRange"    ] = "Дальноб.";
        _disp_prop_map["DispPierce"       ] = "Бронеб.";

        _disp_prop_map["DispNearDamage"   ] = "Урон";
        _disp_prop_map["DispAttackSpeed"  ] = "Скорострельность";
        _disp_prop_map["DispAttackArea"   ] = "Разброс";
        _disp_prop_map["DispAttackForce"  ] = "Урон";

        _disp_prop_map["DispDamageArea"   ] = "Разброс";

        _disp_prop_map["DispBulletproof"  ] = "Пуленепроб.";
        _disp_prop_map["DispBlastproof"   ] = "Антивзрыв";

        _disp_prop_map["DispMoveSpeed"    ] = "Скорость";

        _disp_prop_map["DispClipCap"      ] = "Боезап.";
        _disp_prop_map["DispDurability"   ] = "Стойкость";
        _disp_prop_map["DispReloadTime"   ] = "Скор. заряд.";

    }

    /// <summary>
    /// A null, empty or unmapped type yields "", so callers can show the result directly without a
    /// null check. The lookup is case-sensitive, because the dictionary is created with the default
    /// comparer.
    /// </summary>
    public string GetDispPropName(string type)
    {
        string dispName = "";
        if (!string.IsNullOrEmpty(type) && _disp_prop_map.TryGetValue(type, out dispName))
        {
            return dispName;
        }
        return "";
    }
}
