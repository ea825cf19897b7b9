/*
 * Serializable share row with title, URL, image, content, a ParamNum count and FbShare text.
 */
using System;
[Serializable]
public class ConfigShareTipsLine
{
    public string ShareType;
	public string Title;
	public string Url;
	public string Image;
	public string Content;
	public int ParamNum;
	public string FbShare;
}
