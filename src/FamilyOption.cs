/// <summary>
/// Names the four actions in an occupied clan member slot's drop list.
/// </summary>
public class FamilyOption
{
    public const string Del = "Удалить";

    public const string LookUp = "Проверить";

    public const string Follow = "Следовать";

    public const string Chat = "Личн. чат";
}
