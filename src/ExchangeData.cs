/// <summary>An exchange offer: its ConfigExchange line and whether it can still be taken.</summary>
public class ExchangeData
{
    public int Id;
    public Exchange_State State;
}
