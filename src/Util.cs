/*
 * Static helpers used across the game. Memory queries go through SdkManager capability checks
 * before calling PlatformAPI and report -1 or false when the platform lacks the function, and
 * NeedClearAll treats -1 as unknown rather than as a threshold hit. Other helpers parse
 * language-tagged config strings, format numbers, copy and edit arrays, build UI Text objects, and
 * swap Graphic materials between gray and normal variants loaded through ResourceManager. A CRC-32
 * lookup table is built once when the class initializes and serves CRC32 and CRC32String.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public static class Util
{
    /// <summary>
    /// Lookup for ToBigNum; its length sets the accepted range, 0 to 9.
    /// </summary>
    public static string[] BIG_NUM_ARRAY = new string[]{"0", "1", "2", "3", "4", "5", "6", "7", "8", "9"};

    /// <summary>
    /// True when any of three checks says memory is tight: the device counts as small-memory, free
    /// memory is at or below MinFreeMemory, or used memory is at or above MaxUsedMemory. A -1 from
    /// either platform query means the function is unsupported, so that check is skipped instead of
    /// counted.
    /// </summary>
    public static bool NeedClearAll()
    {
        if (IsSmallMem())
            return true;
        int freeMem = GetFreeMemory();
        if (freeMem != -1 && freeMem <= GlobalConfig.gameSetting.MinFreeMemory)
            return true;
        int usedMem = GetUsedMemory();
        if (usedMem != -1 && usedMem >= GlobalConfig.gameSetting.MaxUsedMemory)
            return true;
        return false;
    }

    /// <summary>
    /// When set, IsSmallMem, and through it NeedClearAll, return true whatever the device reports.
    /// </summary>
    public static bool AlwaysSmallMem = false;

    public static bool IsSmallMem()
    {
        // Unity reports systemMemorySize in megabytes; before gameSetting is loaded the limit
        // falls back to 550, so a 512 MB device counts as small and a 1024 MB one does not.
        return AlwaysSmallMem || SystemInfo.systemMemorySize <= (GlobalConfig.gameSetting != null ? GlobalConfig.gameSetting.SmallMemory : 550);
    }

    public static string[] GetAllProcessName()
    {
        // Null, not an empty array, signals that the platform cannot list processes.
        if (!SdkManager.IsSupportFunction("GetAllProcessName"))
            return null;
        return PlatformAPI.GetAllProcessName();
    }

    public static string GetMemoryInfo()
    {
        // Each query runs again here, so unsupported functions show up in the text as -1 or False.
        string log = "FreeMemory = " + GetFreeMemory()
                     + " UsedMemory = " + GetUsedMemory()
                     + " IsLowMemory = " + IsLowMemory()
                     + " SysMemSize = " + SystemMemorySize()
                     + " MemorySize = " + GetMemorySize();
        return log;
    }

    public static int GetMemorySize()
    {
        // Sum of system RAM and graphics memory, both in megabytes as Unity reports them.
        return SystemInfo.systemMemorySize + SystemInfo.graphicsMemorySize;
    }

    public static int SystemMemorySize()
    {
        return SystemInfo.systemMemorySize;
    }

    public static int GetFreeMemory()
    {
        // -1 is the "not available" marker that NeedClearAll and GetMemoryInfo rely on.
        if (!SdkManager.IsSupportFunction("GetFreeMemory"))
            return -1;
        return PlatformAPI.GetFreeMemory();
    }

    public static int GetUsedMemory()
    {
        // Same -1 convention as GetFreeMemory.
        if (!SdkManager.IsSupportFunction("GetUsedMemory"))
            return -1;
        return PlatformAPI.GetUsedMemory();
    }

    public static string GetWeaponName(string weaponType)
    {
        // Maps a type code to its display name; RIFLEGRENADE and GRENADE share one name, and any
        // unlisted code, including null, falls through to the default after the switch.
        switch (weaponType)
        {
            case "PISTOL":
                return "Пистолет";
            case "SHOTGUN":
                return "Дробовик";
            case "RIFLE":
                return "Винтовка";
            case "RIFLEGRENADE":
            case "GRENADE":
                return "Граната";
            case "MACHINEGUN":
                return "Пулемет";
            case "SNIPER":
                return "Снайперская винтовка";
            case "DAGGER":
                return "Холодное оружие";
            case "FLASHBOMB":
                return "Световая граната";
        }
        return "Другое";
    }

    public static bool IsLowMemory()
    {
        // Unsupported platforms report false, so callers never see a low-memory signal there.
        if (!SdkManager.IsSupportFunction("IsLowMemory"))
            return false;
        return PlatformAPI.IsLowMemory();
    }

    /// <summary>
    /// A nonzero code is looked up in the ConfigMsgStr table first, and errMsg is used only when
    /// that entry is null or empty; code 0 always returns errMsg unchanged.
    /// </summary>
    public static string GetErrMsg(int errCode, string errMsg)
    {
        //0 程序抛出异常，info进行显示
        if (errCode != 0)
        {
            string configMsg = ConfigManager.GetConfig<ConfigMsgStr>().GetMsgStr(errCode);
            if (!string.IsNullOrEmpty(configMsg))
                return configMsg;
        }
        return errMsg;
    }

    //判断当前语言是否有内容
    public static bool isLangSupported(string langStr)
    {
        // An empty field counts as supported; otherwise this only checks that the current language
        // code occurs anywhere in the string, so "zh#...;en#kill" with Lang "en" gives true.
        if (string.IsNullOrEmpty(langStr))
            return true;
        int l = langStr.IndexOf(SdkManager.Lang);
        if (l == -1)
            return false;
        return true;
    }
    /// <summary>
    /// 获取2种语言格式的字符串 如杀 zh#杀;en#kill
    /// </summary>
    /// <returns>The cfg string by lang.</returns>
    /// <param name="fieldStr">Field string.</param>
    public static string GetCfgStrByLang(string fieldStr)
    {
        if (string.IsNullOrEmpty(fieldStr))
            return string.Empty;

        // A value without ';' is treated as single-language text and returned as is.
        if (fieldStr.IndexOf(";") == -1)
            return fieldStr;

        int l = fieldStr.IndexOf(SdkManager.Lang);
        if (l == -1)
        {
            // When the current language is absent the "zh" entry is used instead; if that is
            // missing too, the method ends with an empty string.
            int tempL = fieldStr.IndexOf("zh");
            if (tempL != -1)
            {
                int mIndex = fieldStr.IndexOf("#", tempL);
                int rIndex = fieldStr.IndexOf(";", tempL);
                rIndex = rIndex == -1 ? fieldStr.Length : rIndex;
                // A '#' that is missing or lies past the entry's ';' means the entry has no
                // separator, so the result is empty rather than text from a later entry.
                if (mIndex == -1 || mIndex > rIndex)
                    return string.Empty;
                mIndex += 1;
                return fieldStr.Substring(mIndex, rIndex - mIndex);
            }
        }
        else
        {
            // Worked case: "zh#A;en#kill" with Lang "en" gives l = 5, mIndex = 7, rIndex = -1
            // which becomes 12, so Substring(8, 4) returns "kill".
            int mIndex = fieldStr.IndexOf("#", l);
            int rIndex = fieldStr.IndexOf(";", l);
            rIndex = rIndex == -1 ? fieldStr.Length : rIndex;
            if (mIndex == -1 || mIndex > rIndex)
                return string.Empty;
            mIndex += 1;
            return fieldStr.Substring(mIndex, rIndex - mIndex);
        }
        return string.Empty;
    }

    public static string ReadAllText(String path)
    {
        // FileShare.ReadWrite allows reading while another handle is writing the file; UTF-16 is
        // the fallback encoding, and a byte order mark in the file overrides it because detection
        // is on.
        using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
        {
            using (StreamReader sr = new StreamReader(fs, Encoding.Unicode, true))
            {
                return sr.ReadToEnd();
            }
        }
    }

    /// <summary>
    /// 数据转为千位分隔 添加K显示
    /// </summary>
    public static string ToThousandStr(int num)
    {
        // Values below 1000, negatives included, print plainly; from 1000 up the decimal quotient
        // gets at most one decimal, so 1500 gives "1.5k" and 2000 gives "2k".
        if (num < 1000)
            return num.ToString();
        else
            return (num / 1000M).ToString(@"#.#k");
    }

    public static string ToBigNum(int num)
    {
        String str = "";
        // Negative values and values of 10 or more give an empty string.
        if (num >= BIG_NUM_ARRAY.Length || num < 0)
            return str;
        return BIG_NUM_ARRAY[num];
    }

    public static List<string> StrToLines(string content)
    {
        List<string> result = new List<string>();
        // ReadLine drops the line terminators, so an empty string yields an empty list and a
        // trailing newline adds no extra empty line.
        using (StringReader sr = new StringReader(content))
        {
            string line;
            while ((line = sr.ReadLine()) != null)
            {
                result.Add(line);
            }
        }
        return result;
    }

    /// <summary>
    /// Always allocates a new array of the combined length and leaves both inputs untouched; [1,2]
    /// plus [3] gives [1,2,3].
    /// </summary>
    public static T[] ArrayConcat<T>(this T[] srcArr, T[] addArr)
    {
        int start = srcArr.Length;
        T[] tempArr = new T[start + addArr.Length];
        for (int i = 0; i < srcArr.Length; ++i)
        {
            tempArr[i] = srcArr[i];
        }
        for (int i = 0; i < addArr.Length; ++i)
        {
            tempArr[i + start] = addArr[i];
        }
        return tempArr;
    }

    public static T[] ArrayConcat<T>(this T[] srcArr, T add)
    {
        // Wraps the item in a one-element array and reuses the array overload.
        return srcArr.ArrayConcat(new[] { add });
    }

    /// <summary>
    /// Returns a copy one element shorter: items before index are copied directly and later ones
    /// shift down by one, so deleting index 1 from [a,b,c] gives [a,c]. An empty input returns a
    /// new empty array.
    /// </summary>
    public static T[] ArrayDelete<T>(this T[] srcArr, int index)
    {
        if (srcArr.Length == 0)
            return new T[0];
        T[] tempArr = new T[srcArr.Length - 1];
        for (int i = 0; i < tempArr.Length; ++i)
        {
            if (i < index)
                tempArr[i] = srcArr[i];
            else
                tempArr[i] = srcArr[i + 1];
        }
        return tempArr;
    }

    /// <summary>
    /// Shuffles in place and returns the same instance. Each inner step swaps a uniformly chosen
    /// slot with the last one, and the loops run n(n-1)/2 steps in total, six for four items. Range
    /// with int arguments excludes its upper bound, so rIndex is always a valid index.
    /// </summary>
    public static T[] Random<T>(this T[] srcArr)
    {
        for (int i = srcArr.Length-1; i>=0; --i)
        {
            for (int j = 0; j < i; ++j)
            {
                int rIndex = UnityEngine.Random.Range(0, srcArr.Length);
                T temp = srcArr[rIndex];
                srcArr[rIndex] = srcArr[srcArr.Length - 1];
                srcArr[srcArr.Length - 1] = temp;
            }
        }
        return srcArr;
    }

    public static Text CreateText(Transform parent, Vector2 pos = default(Vector2), int fontSize = 18, Color32 color = default(Color32), Font font = null, TextAnchor align = TextAnchor.UpperLeft)
    {
        // A font is loaded by the name "Normal" when none is given, and the color is applied only
        // when it differs from the default value. SetParent with worldPositionStays false keeps
        // the local layout values, and the size is always 160 by 30.
        GameObject txtObj = new GameObject("Text");
        Text text = txtObj.AddComponent<Text>();
        text.fontSize = fontSize;
        if (font == null)
            text.font = ResourceManager.LoadFont("Normal");
        else
            text.font = font;
        if(color != default(Color))
            text.color = color;
        if (parent != null)
            txtObj.transform.SetParent(parent, false);
        text.rectTransform.anchoredPosition = pos;
        text.rectTransform.sizeDelta = new Vector2(160, 30);
        text.alignment = align;
        return text;
    }

    /// <summary>
    /// GetComponentsInChildren without an argument skips inactive children here, but each component
    /// found is handed to a method that searches its own hierarchy, inactive objects included, for
    /// Graphic components.
    /// </summary>
    public static void SetGoGrayShader(GameObject go, bool isGray = true)
    {
        if (go == null)
            return;
        Component[] graphics = go.GetComponentsInChildren<Component>();
        for (int i = 0; i < graphics.Length; ++i)
        {
            if (isGray)
                SetGrayShader(graphics[i]);
            else
                SetNormalShader(graphics[i]);
        }
    }

    /// <summary>
    /// With ETC atlases enabled, the material comes from the texture name, read as atlas_sprite
    /// from its first two '_' parts. Names with fewer parts are skipped entirely, Text override
    /// included. Otherwise the shared mat_Gray is used. A Text that is reached always ends with
    /// mat_GrayFont, replacing the material set above.
    /// </summary>
    public static void SetGrayShader(Component graphic)
    {
        Material normalMat = ResourceManager.LoadMaterial("mat_Gray");
        Material textMat = ResourceManager.LoadMaterial("mat_GrayFont");
        Graphic[] graphicArr = graphic.GetComponentsInChildren<Graphic>(true);
        for (int j = 0; j < graphicArr.Length; ++j)
        {
            if (UIHelper.IsEnableEtcAtlas())
            {
                string[] arr = graphicArr[j].mainTexture.name.Split('_');
                if (arr.Length < 2)
                    continue;
                string atlasName = arr[0];
                string spriteName = arr[1];
                graphicArr[j].material = ResourceManager.LoadAtlasAlphaMaterial(atlasName, spriteName, "UI/SpriteGrayETC");
            }
            else
            {
                graphicArr[j].material = normalMat;
            }

            if (graphicArr[j] is Text)
            {
                graphicArr[j].material = textMat;
            }
        }
    }

    /// <summary>
    /// Mirrors SetGrayShader: the ETC path reloads the atlas material with the non-gray shader, and
    /// elsewhere a null material makes the Graphic use its default material. Text components that
    /// are reached are always reset to null.
    /// </summary>
    public static void SetNormalShader(Component graphic)
    {
        Graphic[] graphicArr = graphic.GetComponentsInChildren<Graphic>(true);
        for (int j = 0; j < graphicArr.Length; ++j)
        {
            if (UIHelper.IsEnableEtcAtlas())
            {
                string[] arr = graphicArr[j].mainTexture.name.Split('_');
                if (arr.Length < 2)
                    continue;
                string atlasName = arr[0];
                string spriteName = arr[1];
                graphicArr[j].material = ResourceManager.LoadAtlasAlphaMaterial(atlasName, spriteName, "UI/SpriteETC");
            }
            else
            {
                graphicArr[j].material = null;
            }

            if (graphicArr[j] is Text)
            {
                graphicArr[j].material = null;
            }
        }
    }

    /// <summary>
    /// Logs len bytes in rows of 16. Each hex pair is inserted at count*3, ahead of the eight-space
    /// gap, while the character column is appended after it, so a row reads as hex, gap, text.
    /// Whitespace and control bytes print as '.'.
    /// </summary>
    public static void DumpBytes(byte[] bdata, int len)
    {
        int i;

        int count = 0;
        char c;
        StringBuilder sb = new StringBuilder("        ", 72);

        for (i = 0; i < len; i++)
        {
            sb.Insert(count * 3, string.Format("{0:X2} ", (int)bdata[i]));
            c = (char)bdata[i];
            if (Char.IsWhiteSpace(c) || Char.IsControl(c))
                c = '.';
            sb.Append(c);

            count++;

            if (count == 16)
            {
                Logger.Log(sb.ToString());
                sb.Length = 0;
                sb.Append("        ");
                count = 0;
            }
        }

        // A partial last row gets three spaces per missing byte at the end of its hex area, so its
        // text column lines up with full rows.
        if (count > 0)
        {
            for (i = count; i < 16; i++)
                sb.Insert(count * 3, "   ");
            Logger.Log(sb.ToString());
        }
    }

    /// <summary>
    /// Built once when the class initializes; entry i is the result of running byte value i through
    /// eight shift-and-XOR steps.
    /// </summary>
    private static readonly uint[] CRC32_TABLE = MakeCRC32Table();

    //Make the table for a fast CRC.
    private static uint[] MakeCRC32Table()
    {

        uint[] table = new uint[256];

        for (uint i = 0; i < 256; i++)
        {
            uint crc = i;
            for (int j = 0; j < 8; j++)
            {
                // The low bit decides whether the shifted value is XORed with the polynomial
                // constant, which processes bits least-significant first.
                if (crc % 2 == 0)
                    crc = (crc >> 1);
                else
                    crc = (crc >> 1) ^ 0xEDB88320;
            }
            table[i] = crc;
        }
        return table;
    }

    /// <summary>
    /// The low byte of the running value XORed with the input byte picks the table entry; an empty
    /// array gives 0, since the all-ones start value is inverted unchanged.
    /// </summary>
    public static uint CRC32(byte[] bytes)
    {
        //Crc should be initialized to all 1's. 
        uint crc = uint.MaxValue;
        //Take each byte. XOR it with the current crc...
        for (int i = 0; i < bytes.Length; i++)
        {
            //Look up that value in the table_ 
            //XOR it with the current CRC >>shifted by 8
            crc = CRC32_TABLE[(crc & 0xff) ^ bytes[i]] ^ (crc >> 8);
        }
        //Changes all ones to zeros and vice versa
        return ~crc;
    }

    public static string CRC32String(byte[] bytes)
    {
        // Uppercase hex without leading zeros: a CRC of 0x0000ABCD prints as "ABCD", not eight
        // digits.
        return CRC32(bytes).ToString("X");
    }

    /// <summary>
    /// True only when each component of the difference is within the matching offset component,
    /// bounds included; (1,0,0) against (1.05,0,0) with offset (0.1,0.1,0.1) gives true.
    /// </summary>
    public static bool IsEqual(Vector3 val1, Vector3 val2, Vector3 offset)
    {
        Vector3 disVec = val1 - val2;
        if (Mathf.Abs(disVec.x) <= offset.x
             && Mathf.Abs(disVec.y) <= offset.y
             && Mathf.Abs(disVec.z) <= offset.z)
            return true;
        return false;
    }

    /// <summary>
    /// Turns each two-character backslash-n sequence stored in text data into a real newline; null
    /// input gives an empty string.
    /// </summary>
    public static string TransStrInLine(string line)
    {
        string retLine = "";
        if (line != null)
        {
            retLine = line.Replace("\\n", "\n");
        }
        return retLine;
    }
}
