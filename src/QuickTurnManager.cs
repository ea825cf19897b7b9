/*
 * Lazily created singleton that reads the misc config line "quick_turn" as three
 * semicolon-separated values: an on flag, a threshold angle and a multiplier. On mobile platforms
 * it scales Y-angle input above the threshold by the multiplier. DrawGUI is an immediate-mode
 * panel that edits the same values at runtime.
 */
using System;
using System.Globalization;

/// <summary>
/// 快速转身处理类
/// </summary>
public class QuickTurnManager
{
    private static QuickTurnManager _instance;

    public bool quickTurnOpen;
    /// <summary>
    /// 激活angel
    /// </summary>
    public float trunEulerAngle;
    /// <summary>
    /// 激活后每次需要增加值
    /// </summary>
    public float plusValue;

    public bool isShowGUI = false;

    public static QuickTurnManager Ins
    {
        get
        {
            if (_instance == null)
            {
                _instance = new QuickTurnManager();
            }
            return _instance;
        }
    }

    public QuickTurnManager()
    {
        // Parsing throws if the line is missing or has fewer than three numeric fields; the flag
        // is on only for the value 1.
        ConfigMiscLine temp = ((ConfigMisc)ConfigManager.GetConfig<ConfigMisc>()).GetLine("quick_turn");
        string[] temp1 = temp.ValueStr.Split(';');
        quickTurnOpen= int.Parse(temp1[0])==1?true:false;
        trunEulerAngle = float.Parse(temp1[1], CultureInfo.InvariantCulture);
        plusValue = float.Parse(temp1[2], CultureInfo.InvariantCulture);
        str = plusValue.ToString();
    }

    public float QuickTurnCheck(float eulerAngelY)
    {
        if (!Driver.isMobilePlatform)
        {
            return eulerAngelY;
        }
        // Only values strictly above the threshold are scaled. With threshold 20 and multiplier
        // 1.5, 30 becomes 45, while 20 or -30 pass unchanged.
        if (quickTurnOpen && eulerAngelY > trunEulerAngle)
        {
            eulerAngelY *= plusValue;
        }
        return eulerAngelY;

    }

    private string str;

    public void DrawGUI()
    {
        quickTurnOpen = UnityEngine.GUI.Toggle(new UnityEngine.Rect(300, 0, 100, 20), quickTurnOpen, "Быстр. разворот");

        UnityEngine.GUI.Label(new UnityEngine.Rect(250, 100, 100, 20),"Угол"+ trunEulerAngle.ToString());
        trunEulerAngle = UnityEngine.GUI.HorizontalSlider(new UnityEngine.Rect(300, 100, 300, 40), trunEulerAngle, 0, 180);

        str = UnityEngine.GUI.TextArea(new UnityEngine.Rect(300, 160, 50, 20), str);
        if (UnityEngine.GUI.Button(new UnityEngine.Rect(400,160,50,30), "ОК"))
        {
            // Parses with the current culture, unlike the constructor, and text that is not a
            // number throws.
            plusValue =float.Parse(str);
        }
    }
}
