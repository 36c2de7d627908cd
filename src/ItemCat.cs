/// <summary>
/// Item categories; All makes ItemList and CraftingList show every category.
/// </summary>
public enum ItemCat
{
    All,
    Material,
    Food,
    Aid,
    Weapon,
    Misc,
}
