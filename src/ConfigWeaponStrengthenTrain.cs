/// <summary>
/// Config table of ConfigWeaponStrengthenTrainLine rows; its constructor hands ConfigBase "ID".
/// </summary>
public class ConfigWeaponStrengthenTrain : ConfigBase<ConfigWeaponStrengthenTrainLine>
{
    private ConfigWeaponStrengthenTrain()
        : base("ID")
    {
    }
}
