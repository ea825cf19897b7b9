/*
 * Serializable data row for ConfigFiveStar: an int ID and seven text fields.
 */
using System;

[Serializable]
public class ConfigFiveStarLine
{
    public int ID;
    public string bugUrl;
    public string content;
    public string gobug;
    public string gofive;
    public string goout;
    public string storeUrl;
    public string title;
}
