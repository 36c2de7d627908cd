using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The inventory's item slots: one per held item of the current category, with its name and
/// count; clicking a slot uses the item.
/// </summary>
public class ItemList : MonoBehaviour
{
    public ItemCat currentCat = ItemCat.All;
    [SerializeField] private GameObject slotPrefab;
    [SerializeField] private Transform container;
    private List<GameObject> slots = new List<GameObject>();
    private bool shown;

    public void CreateSlots(ItemCat cat)
    {
        currentCat = cat;
        shown = true;
        foreach (KeyValuePair<ItemID, int> entry in GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerInfo>().inventory)
        {
            Item item = Items.get[entry.Key];
            if (cat != ItemCat.All && item.itemCat != cat) { continue; }
            GameObject slot = Instantiate(slotPrefab, container);
            // The prefab: a button with the name text, then the count text.
            TMPro.TMP_Text[] texts = slot.GetComponentsInChildren<TMPro.TMP_Text>(true);
            texts[0].text = item.name;
            texts[1].text = entry.Value.ToString();
            ItemID id = entry.Key;
            Button button = slot.GetComponentInChildren<Button>(true);
            button.name = item.name;
            button.onClick.AddListener(() => Use(id));
            slots.Add(slot);
        }
    }

    public void DestroySlots()
    {
        foreach (GameObject slot in slots) { Destroy(slot); }
        slots.Clear();
        shown = false;
    }

    /// <summary>
    /// Rebuilds the open list after the inventory changed.
    /// </summary>
    public static void Refresh()
    {
        ItemList list = FindObjectOfType<ItemList>();
        if (list != null && list.shown)
        {
            list.DestroySlots();
            list.CreateSlots(list.currentCat);
        }
    }

    public static void Use(ItemID id)
    {
        PlayerInfo playerInfo = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerInfo>();
        if (!playerInfo.inventory.ContainsKey(id)) { return; }

        if (Items.get[id] is Consumable food)
        {
            // Every stat is 1 when all is well. A ...Heal field (and heal) restores its stat; a bare
            // field is what the item costs: thirst makes thirsty, rad irradiates, hunger starves.
            // PlayerInfo clamps the stats on its next Update.
            playerInfo.health += food.heal;
            playerInfo.thirst += food.thirstHeal - food.thirst;
            playerInfo.radiation += food.radHeal - food.rad;
            playerInfo.hunger += food.hungerHeal - food.hunger;
            PlayerInfo.GiveItem(id, -1, false);
        }
        else if (Items.get[id] is Weapon)
        {
            playerInfo.equippedItem = id;
            // Only the items in prefabIndex have a model to show; one without (the Crowbar) clears it.
            ItemParent.DisplayItem(ItemParent.prefabIndex.ContainsKey(id) ? id : ItemID.None);
        }
        Refresh();
    }
}
