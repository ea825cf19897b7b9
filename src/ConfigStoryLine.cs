/*
 * Serializable story step: an Action with its ActionParam and Sound, belonging to one StoryID.
 */
using System;

[Serializable]
public class ConfigStoryLine
{
    public int ID;
    public int StoryID;
    public string Action;
    public string ActionParam;
    public string Sound;
}
