/// <summary>
/// Holds a single flag telling whether a result is a win.
/// </summary>
public class result
{
  public bool win;
}
