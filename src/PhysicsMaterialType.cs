/// <summary>
/// Material ids as ints (SceneManager.GetMaterialType): Default is no material, so no hit effect.
/// </summary>
public static class PhysicsMaterialType
{
    public const int Default = (int)EMat.EMat_Default;
}
