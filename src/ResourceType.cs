/// <summary>
/// Resource kinds; Normal is the only one.
/// </summary>
public enum ResourceType
{
    Normal,
}
