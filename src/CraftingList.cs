using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The crafting slots: one per recipe, with its product, amount and ingredients; clicking a slot
/// crafts it when every ingredient is held in the recipe's count.
/// </summary>
public class CraftingList : MonoBehaviour
{
    [SerializeField] private GameObject slotPrefab;
    [SerializeField] private Transform container;
    private List<GameObject> slots = new List<GameObject>();

    public void CreateSlots(ItemCat cat)
    {
        foreach (KeyValuePair<ItemID, Dictionary<ItemID, int>> recipe in Items.recipe)
        {
            ItemID product = recipe.Key;
            if (cat != ItemCat.All && Items.get[product].itemCat != cat) { continue; }
            GameObject slot = Instantiate(slotPrefab, container);
            // The prefab: a button with the product text, then the amount and ingredients texts.
            TMPro.TMP_Text[] texts = slot.GetComponentsInChildren<TMPro.TMP_Text>(true);
            texts[0].text = Items.get[product].name;
            texts[1].text = "x" + Items.recipeAmount[product];
            texts[2].text = string.Join("\n", recipe.Value.Select(i => i.Value + " " + Items.get[i.Key].name));
            Button button = slot.GetComponentInChildren<Button>(true);
            button.name = "Craft " + Items.get[product].name;
            button.onClick.AddListener(() => Craft(product));
            slots.Add(slot);
        }
    }

    public void DestroySlots()
    {
        foreach (GameObject slot in slots) { Destroy(slot); }
        slots.Clear();
    }

    void Craft(ItemID product)
    {
        Dictionary<ItemID, int> inventory = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerInfo>().inventory;
        foreach (KeyValuePair<ItemID, int> ingredient in Items.recipe[product])
        {
            if (!inventory.TryGetValue(ingredient.Key, out int held) || held < ingredient.Value) { return; }
        }
        foreach (KeyValuePair<ItemID, int> ingredient in Items.recipe[product])
        {
            PlayerInfo.GiveItem(ingredient.Key, -ingredient.Value, false);
        }
        PlayerInfo.GiveItem(product, Items.recipeAmount[product]);
        ItemList.Refresh();
    }
}
