/// <summary>
/// Camp numbers (p_fight_role.camp): 1 the union side (orange in the tally), 2 the traitor side (blue,
/// holds the bomb), 3 zombies, 4 hide-mode cats, 6 spies. Modes name 1 and 2 their own way.
/// </summary>
public enum ECamp
{
    Blank = 0,
    HUMAN = 1,
    WEST = 1,
    BIO = 2,
    Blue = 2,
    ZOMBIE = 3,
    FORMEN_POISON = 6,
}
