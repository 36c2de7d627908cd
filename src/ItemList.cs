using UnityEngine;

public class ItemList : MonoBehaviour
{
    public ItemCat currentCat = ItemCat.All;

    public void CreateSlots(ItemCat cat) { }
    public void DestroySlots() { }
    public static void Use(ItemID id) { }
}
