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

        // Category tabs, then the item slots, the crafting slots and the system map.
        ItemList itemList = inventory.GetComponent<ItemList>();
        Transform tabs = Make("Categories", panel.transform, typeof(RectTransform)).transform;
        foreach (ItemCat cat in System.Enum.GetValues(typeof(ItemCat)))
            MakeButton(cat.ToString(), tabs, cat.ToString(), () => { itemList.DestroySlots(); itemList.CreateSlots(cat); });
        GameObject itemSlot = Make("Item Slot", prefabs, typeof(RectTransform));
        MakeButton("Button", itemSlot.transform, "");
        Label("Count", itemSlot.transform);
        Field(itemList, "slotPrefab", itemSlot);
        Field(itemList, "container", Make("Items", panel.transform, typeof(RectTransform)).transform);
        CraftingList craftingList = inventory.GetComponent<CraftingList>();
        GameObject craftSlot = Make("Craft Slot", prefabs, typeof(RectTransform));
        MakeButton("Button", craftSlot.transform, "");
        Label("Amount", craftSlot.transform);
        Label("Ingredients", craftSlot.transform);
        Field(craftingList, "slotPrefab", craftSlot);
        Field(craftingList, "container", Make("Crafting", panel.transform, typeof(RectTransform)).transform);
        SystemMenu systemMenu = inventory.GetComponent<SystemMenu>();
        Transform map = Make("System Map", panel.transform, typeof(RectTransform)).transform;
        Field(systemMenu, "systemText", Label("System", map));
        Field(systemMenu, "planetsText", Label("Planets", map));
        Field(systemMenu, "fuelText", Label("Fuel", map));
    }
}
