/// <summary>
/// Defines named item colors, with Purple and Orange built from RGB components, and ItemTime, whose
/// ToString shows only the largest nonzero unit among day, hour and minute, a fixed label when the
/// three sum to zero, and wraps the text in parentheses unless withKuoHao is false.
/// </summary>
public static class ItemColor
{
	static public UnityEngine.Color White = UnityEngine.Color.white;
	static public UnityEngine.Color Green = UnityEngine.Color.green;
	static public UnityEngine.Color Blue = UnityEngine.Color.blue;
	static public UnityEngine.Color Purple = new UnityEngine.Color(1, 0, 1);
	static public UnityEngine.Color Orange = new UnityEngine.Color(1, 0.6f, 0);
}

public class ItemTime
{
	public int day;
	public int hour;
	public int min;

	public string ToString(bool withKuoHao=true)
	{
		string strTime = "";
		if(day+hour+min==0)
		{
			strTime += "имен.";
		}
		if(day > 0)
		{
			strTime += string.Format("{0} д.", day);
		}
		else if(hour > 0)
		{
			strTime += string.Format("{0} час.", hour);
		}
		else if(min > 0)
		{
			strTime += string.Format("{0} мин.", min);
		}
		if(withKuoHao == false)
		{
			return strTime;
		}
		strTime = string.Format("({0})", strTime);
		return strTime;
	}
}
