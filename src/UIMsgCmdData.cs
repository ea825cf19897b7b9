/// <summary>
/// A command that may go with UIManager.ShowPanel (its third argument); the callers pass none, so
/// it carries no fields yet.
/// </summary>
public class UIMsgCmdData
{
}
