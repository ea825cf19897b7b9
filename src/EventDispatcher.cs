/// <summary>
/// Base of the objects that were meant to carry their own events (the players). Unlike the static
/// GameDispatcher it would belong to one object; the players send all their events through
/// GameDispatcher, so it holds nothing.
/// </summary>
public class EventDispatcher
{
}
