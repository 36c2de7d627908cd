/// <summary>
/// Item kinds: material, consumable, melee, gun and weapon.
/// </summary>
public enum ItemType
{
    Material,
    Consumable,
    Melee,
    Gun,
    Weapon,
}
