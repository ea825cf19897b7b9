/// <summary>
/// The battle radio commands: ID is the command_id sent with tos_fight_chat, Type the category of
/// FightDirectionPanel (1 defence, 2 attack, 3 communication), Content the text, Sound the voice.
/// </summary>
public class ConfigFightDirection : ConfigBase<ConfigFightDirectionLine>
{
    private ConfigFightDirection()
        : base("ID")
    {
    }
}
