/*
 * Returns the awakening rows for one weapon and caches them by weapon code in _data_map.
 * GetWakeupLevelData builds on GetWakeupData to pick the row for one awakening level. Rows keep
 * their order from m_dataArr.
 */
using System.Collections.Generic;

/// <summary>
/// 武器觉醒
/// </summary>
internal class ConfigWeaponAwaken: ConfigBase<TDWeaponAwaken>
{
    private Dictionary<int, List<TDWeaponAwaken>> _data_map = new Dictionary<int, List<TDWeaponAwaken>>();

    #region Instance methods
    public ConfigWeaponAwaken (): base("Id")
    {

    }
    
    public TDWeaponAwaken[] GetWakeupData(int code)
    {
        List<TDWeaponAwaken> awakenDataList = null;
        if (code > 0)
        {
            // A cached code is returned from the dictionary without scanning the table again. A
            // code with no matching rows is never cached, so it is rescanned and returns null on
            // every call.
            if (_data_map.ContainsKey(code))
            {
                awakenDataList = _data_map[code];
            }
            else if (m_dataArr != null && m_dataArr.Length > 0)
            {
                foreach (TDWeaponAwaken awaken in m_dataArr)
                {
                    if (awaken.WeaponId == code)
                    {
                        // The list is created and stored on the first match, so only codes with
                        // rows enter the cache.
                        if(awakenDataList == null)
                        {
                            awakenDataList = _data_map[code] = new List<TDWeaponAwaken>();
                        }
                        awakenDataList.Add(awaken);
                    }
                }
            }
        }

        if (awakenDataList == null)
        {
            return null;
        }
        // ToArray gives each caller a new array, so changing it leaves the cached list untouched.
        return awakenDataList.ToArray();
    }

    /// <summary>
    /// Returns the first row whose AwakenLevel equals level. Returns null when the code has no rows
    /// or no row has that level.
    /// </summary>
    public TDWeaponAwaken GetWakeupLevelData(int code, int level)
    {
        TDWeaponAwaken awaken = null;
        TDWeaponAwaken[] awakenArr = GetWakeupData(code);
        for (int i = 0; awakenArr != null && i < awakenArr.Length; i++)
        {
            if (awakenArr[i].AwakenLevel == level)
            {
                awaken = awakenArr[i];
                break;
            }
        }
        return awaken;
    }
    #endregion Instance methods
}
