/// <summary>Ids of ConfigEventList lines that code looks up by name (PanelHallBattle reads the corps match times from 1112).</summary>
public enum EventTypeEnum
{
    CorpsMatch = 1112,
}
