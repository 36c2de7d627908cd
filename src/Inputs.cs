/// <summary>
/// The inputs that have an icon on screen.
/// </summary>
public enum Inputs
{
    Inventory,
    Menu,
    Jump,
    Flashlight,
    Use
}
