// TestScene's inventory: the panel with its lists and system map, and the held-item parent.
using TMPro;
using UnityEngine;

public static partial class Scenes
{
    static void BuildInventory()
    {
        GameObject itemParent = Make("ItemParent", playerCamera.transform, new Vector3(0.4f, -0.3f, 0.6f), typeof(ItemParent), typeof(ItemUse));
        foreach (string model in new[] { "Knife", "Revolver", "Mining Beam", "Terraformer" })
            itemParent.GetComponent<ItemParent>().prefabs.Add(Make(model + " Model", prefabs));

        GameObject inventory = Make("Inventory", null, typeof(RectTransform), typeof(InventoryMain), typeof(ItemList), typeof(CraftingList), typeof(SystemMenu));
        GameObject panel = Make("Inventory Panel", inventory.transform, typeof(RectTransform));
        panel.SetActive(false);
        InventoryMain main = inventory.GetComponent<InventoryMain>();
        Field(main, "masterParent", panel);
        Field(main, "itemList", inventory.GetComponent<ItemList>());
        Field(main, "craftingList", inventory.GetComponent<CraftingList>());
        Field(main, "systemMenu", inventory.GetComponent<SystemMenu>());
    }
}
