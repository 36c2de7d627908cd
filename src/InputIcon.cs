/// <summary>
/// A placeholder for an input's icon: the name of the key or button it shows.
/// </summary>
[System.Serializable]
public class InputIcon
{
    public string name;

    public InputIcon(string name)
    {
        this.name = name;
    }
}
