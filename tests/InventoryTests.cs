/*
 * Drives the test scene's inventory screen through key presses, clicks and held mouse buttons and
 * checks the player's inventory, stats, equipped item and the texts shown. Every test starts from
 * Play, which loads the scene, runs it a tenth of a second and only then replaces the player's
 * inventory, so whatever the scene gave at start is dropped. Slots and Text read back what the
 * lists and labels show, found by object name.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

public class InventoryTests : EngineTest
{
    /// <summary>
    /// The pairs become the whole inventory; giving the same ItemID twice makes ToDictionary throw.
    /// </summary>
    static PlayerInfo Play(params (ItemID, int)[] inventory)
    {
        LoadScene("TestScene");
        Engine.Run(0.1f);
        PlayerInfo info = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerInfo>();
        info.inventory = inventory.ToDictionary(p => p.Item1, p => p.Item2);
        return info;
    }

    // As InventoryMain opens it, without the key.
    static void OpenLists()
    {
        GameObject inventory = GameObject.Find("Inventory");
        inventory.transform.Find("Inventory Panel").gameObject.SetActive(true);
        inventory.GetComponent<ItemList>().CreateSlots(ItemCat.All);
        inventory.GetComponent<CraftingList>().CreateSlots(ItemCat.All);
    }

    // A slot's texts: name and count, or product, amount, ingredients.
    static List<string> Slots(string container) => GameObject.Find(container).transform.Cast<Transform>()
        .Select(s => string.Join(" ", s.GetComponentsInChildren<TMP_Text>().Select(t => t.text))).ToList();

    static string Text(string name) => GameObject.Find(name).GetComponent<TMP_Text>().text;

    [Fact]
    public void InventoryKeyOpensListsAndPausesControlsThenCloses()
    {
        PlayerInfo info = Play((ItemID.RawCopper, 3), (ItemID.MiningBeam, 1));
        Press("<Keyboard>/tab");
        Transform items = GameObject.Find("Items").transform;
        Assert.Equal(new[] { "Raw Copper 3", "Mining Beam 1" }, Slots("Items"));
        // A crafting slot reads product, amount and ingredients: Copper, two at a time, from 3 Raw
        // Copper. The count check shows one slot per recipe, not only for the items held.
        Assert.Contains("Copper x2 3 Raw Copper", Slots("Crafting"));
        Assert.Equal(Items.recipe.Count, Slots("Crafting").Count);
        Assert.StartsWith("System", Text("System"));
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        // While the lists are open the hotkey equips nothing; once Tab closes them, the same key
        // equips the Mining Beam.
        Press("<Keyboard>/1");
        Assert.Equal(ItemID.None, info.equippedItem);
        Press("<Keyboard>/tab");
        Assert.Equal(0, items.childCount);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Press("<Keyboard>/1");
        Assert.Equal(ItemID.MiningBeam, info.equippedItem);
    }

    [Fact]
    public void SlotsAndHotkeysUseItems()
    {
        PlayerInfo info = Play((ItemID.Apple, 2), (ItemID.MiningBeam, 1), (ItemID.Knife, 1), (ItemID.Crowbar, 1));
        info.hunger = 0.5f;
        OpenLists();
        Click("Crowbar");
        Assert.Equal("Crowbar", Text("Top Right Name"));
        Click("Apple");
        // Eating one Apple raises hunger from 0.5 to 0.6 and leaves one Apple of the two.
        Assert.Equal(0.6f, info.hunger, 4);
        Assert.Contains("Apple 1", Slots("Items"));
        Click("Mining Beam");
        Assert.Equal(ItemID.MiningBeam, info.equippedItem);
        Assert.StartsWith("Mining Beam Model", GameObject.Find("ItemParent").GetComponent<ItemParent>().currentChild.name);
        Assert.Equal("Mining Beam", Text("Top Right Name"));
        Press("<Keyboard>/2");
        Assert.Equal(ItemID.Knife, info.equippedItem);
    }

    [Fact]
    public void CraftTakesIngredientsAndGivesRecipeAmount()
    {
        PlayerInfo info = Play((ItemID.RawCopper, 3));
        OpenLists();
        Click("Craft Copper");
        // The three Raw Copper are used up, so their entry is gone and only the two Copper of the
        // recipe remain.
        Assert.Equal(new Dictionary<ItemID, int> { { ItemID.Copper, 2 } }, info.inventory);
        Assert.Equal(new[] { "Copper 2" }, Slots("Items"));
        Assert.Contains("+2 Copper", info.getText.text);
    }

    [Fact]
    public void HoldingUseHarvestsTheResourceInView()
    {
        PlayerInfo info = Play((ItemID.MiningBeam, 1), (ItemID.Knife, 1));
        Transform cam = GameObject.Find("ItemParent").transform.parent;
        GameObject tree = GameObject.Find("Tree");
        ItemList.Use(ItemID.Knife);
        // The tree is put two units in front of the camera that carries ItemParent, so it is the
        // resource in view.
        tree.transform.position = cam.position + cam.forward * 2f;
        InputSystem.Hold("<Mouse>/leftButton", 60);
        Engine.Run(1f);
        // The Knife yields Thatch from the tree and the Mining Beam a Log, and a long enough hold
        // removes the tree altogether.
        Assert.True(info.inventory.ContainsKey(ItemID.Thatch));
        ItemList.Use(ItemID.MiningBeam);
        InputSystem.Hold("<Mouse>/leftButton", 60);
        Engine.Run(1f);
        Assert.Contains("Log", info.getText.text);
        InputSystem.Hold("<Mouse>/leftButton", 600);
        Engine.Run(10f);
        Assert.True(tree == null);
    }

    [Fact]
    public void MiningBeamOnAResourceWithOnlySecondarySuppliesGivesNothing()
    {
        PlayerInfo info = Play((ItemID.MiningBeam, 1));
        Transform cam = GameObject.Find("ItemParent").transform.parent;
        GameObject tree = GameObject.Find("Tree");
        // With resourceSupplies emptied, every exception logged while harvesting is counted; the
        // handler is removed before the asserts, and the inventory must still hold only the beam.
        tree.GetComponent<Resource>().resourceSupplies.Clear();
        ItemList.Use(ItemID.MiningBeam);
        tree.transform.position = cam.position + cam.forward * 2f;
        int exceptions = 0;
        Application.LogCallback log = (text, trace, type) => { if (type == LogType.Exception) exceptions++; };
        Application.logMessageReceived += log;
        InputSystem.Hold("<Mouse>/leftButton", 60);
        Engine.Run(1f);
        Application.logMessageReceived -= log;
        Assert.Equal(0, exceptions);
        Assert.Single(info.inventory);
    }

    [Fact]
    public void SystemMapShowsSystemPlanetsAndFuel()
    {
        // System and fuel go into PlayerPrefs before the scene loads; the map shows the system
        // with z 0, and planet names are compared sorted, as their line order is not checked.
        PlayerPrefs.SetInt("SystemX", 3);
        PlayerPrefs.SetInt("SystemY", 4);
        PlayerPrefs.SetInt("Fuel", 7);
        Play();
        Press("<Keyboard>/tab");
        Assert.Equal("System 3, 4, 0", Text("System"));
        string[] planets = GameObject.FindGameObjectsWithTag("Planet").Select(p => p.GetComponent<TestPlanet>().planetName).ToArray();
        Assert.Equal(planets.OrderBy(n => n), Text("Planets").Split('\n').OrderBy(n => n));
        Assert.Equal("Fuel: 7", Text("Fuel"));
    }

    [Fact]
    public void CategoryShowsOnlyItsItems()
    {
        Play((ItemID.Apple, 1), (ItemID.Knife, 1), (ItemID.DirtyWater, 4), (ItemID.Stone, 9));
        OpenLists();
        Click("Food");
        // Only the Food category's items stay: the Knife and Stone drop out, while Apple and Dirty
        // Water keep their counts.
        Assert.Equal(new[] { "Apple 1", "Dirty Water 4" }, Slots("Items"));
    }

    [Fact]
    public void ConsumableRestoresByHealFieldsAndCostsByBareFields()
    {
        PlayerInfo info = Play((ItemID.DirtyWater, 1));
        info.health = info.thirst = info.radiation = info.hunger = 0.5f;
        ItemList.Use(ItemID.DirtyWater);
        // From 0.5 each, Dirty Water leaves health and hunger, raises thirst to 0.9 and lowers
        // radiation to 0.4; rounding to three decimals absorbs float error.
        Assert.Equal(new[] { 0.5f, 0.9f, 0.4f, 0.5f }, new[] { info.health, info.thirst, info.radiation, info.hunger }.Select(v => Mathf.Round(v * 1000) / 1000));
        Assert.Empty(info.inventory);
    }

    [Fact]
    public void CraftWithAShortIngredientChangesNothing()
    {
        PlayerInfo info = Play((ItemID.RawCopper, 2));
        OpenLists();
        Click("Craft Copper");
        // Two Raw Copper are one short of the three the Copper recipe takes, so the click leaves
        // the inventory as it was.
        Assert.Equal(new Dictionary<ItemID, int> { { ItemID.RawCopper, 2 } }, info.inventory);
    }
}
