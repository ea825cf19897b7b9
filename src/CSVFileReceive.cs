/*
 * Reads the filename and filetext fields from a received CDict; when the filename is ConfigWeapon
 * it reloads the weapon config from that text and dispatches a reference update, and for any
 * filename it dispatches a blue tip.
 */
using UnityEngine;
using System.Security.Cryptography;

public class CSVFileReceive : MonoBehaviour
{
	void Start ()
	{
	
	}
    static void Toc_csv_receive(CDict proto)
    {
        string filename = proto.Str("filename", "");
        string cvs = proto.Str("filetext", "");
        if (filename == "ConfigWeapon")
        {
            ConfigItemWeapon cfg = ConfigManager.GetConfig<ConfigItemWeapon>();
            cfg.Load(cvs);
            GameDispatcher.Dispatch("tool_update_weapon_config_reference");
        }
        GameDispatcher.Dispatch<string, Color, int>("ui_tip_info", "Конфигуратор обновлён", Color.blue, 20);
    }
}
