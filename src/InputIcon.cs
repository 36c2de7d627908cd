[System.Serializable]
public class InputIcon
{
}
