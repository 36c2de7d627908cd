/// <summary>
/// One thing a Resource can give: amountPer of itemID, with the given chance per roll, taking
/// removeAmount from the resource's supply.
/// </summary>
[System.Serializable]
public class ResourceSupply
{
    public ItemID itemID;
    public int amountPer = 1;
    public float removeAmount = 1;
    [UnityEngine.Range(0f, 1f)] public float chance = 1;
}
