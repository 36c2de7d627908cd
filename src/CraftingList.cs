using UnityEngine;

public class CraftingList : MonoBehaviour
{
    public void CreateSlots(ItemCat cat) { }
    public void DestroySlots() { }
}
