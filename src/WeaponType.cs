/// <summary>
/// Weapon kinds: None, Melee or Gun.
/// </summary>
public enum WeaponType
{
    None,
    Melee,
    Gun,
}
