/// <summary>
/// The food kinds an item can have: Normal, or No.
/// </summary>
public enum FoodType
{
    Normal,
    No,
}
