/// <summary>A tab of the event panel: the view name it opens, its title, its mark (new, time, hot) and the event id.</summary>
public class EventTitleData
{
    public int id;
    public string name;
    public string title;
    public int state;
}
