/*
 * Defines the item model and a static catalogue indexed by ItemID. Item carries name, type,
 * category and weight, and Weapon and Consumable extend it with use and consumption stats. Items
 * holds four parallel tables: the item definitions, a flavour text per item, crafting recipes that
 * map each product to the counts of its inputs, and the number of units each recipe yields. The
 * recipe and recipeAmount tables have the same nine keys, so a lookup in one can be matched in the
 * other.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base definition of a holdable item. Instances in Items.get are shared references, so editing a
/// field changes it for every later lookup.
/// </summary>
public class Item
{
    public string name;
    //The weight of this item
    public float weight;
    /// <summary>
    /// itemType and itemCat vary independently in the catalogue: the Mining Beam is Melee type but
    /// Misc category, and food and aid items share the Consumable type.
    /// </summary>
    public ItemType itemType;
    public ItemCat itemCat;
    //Normal constructor
    public Item(string name, ItemType itemType, ItemCat itemCat, float weight = 1)
    {
        this.name = name;
        this.itemType = itemType;
        this.itemCat = itemCat;
        // weight defaults to 1 when omitted, though every catalogue entry passes its own.
        this.weight = weight;
    }
}
/// <summary>
/// Adds use stats for held tools and weapons; WeaponType can be None even for Melee items, as the
/// Mining Beam and Terraformer show.
/// </summary>
public class Weapon : Item
{
    //For guns/melee
    public WeaponType type;
    public float useCooldown;
    public float damage;
    /// <summary>
    /// Rounds a magazine holds; it stays 0 unless given, and only the Revolver sets it (6).
    /// </summary>
    public int magCapacity;

    /// <summary>
    /// itemClass is passed to the base as itemCat. The arguments after weight are WeaponType,
    /// damage, useCooldown, then the optional magCapacity, so the Knife's 0.3f, 0.2f mean damage
    /// 0.3 and cooldown 0.2.
    /// </summary>
    public Weapon(string name, ItemType itemType, ItemCat itemClass, float weight, WeaponType type, float damage, float useCooldown, int magCapacity = 0) : base(name, itemType, itemClass, weight)
    {
        this.type = type;
        this.damage = damage;
        this.useCooldown = useCooldown;
        this.magCapacity = magCapacity;
    }
}
public class Consumable : Item
{
    //Stats that can be consumed
    public float heal;
    /// <summary>
    /// The plain stats and their ...Heal partners are set separately; Dirty Water, for instance,
    /// has thirst 0.1, thirstHeal 0.5 and rad 0.1.
    /// </summary>
    public float thirst;
    public float thirstHeal;
    public float rad;
    public float radHeal;
    public float hunger;
    public float hungerHeal;

    /// <summary>
    /// All seven stats are positional in the order heal, thirst, thirstHeal, rad, radHeal, hunger,
    /// hungerHeal. The Apple's 0.05f, 0, 0.05f, 0, 0, 0, 0.1f give heal 0.05, thirstHeal 0.05 and
    /// hungerHeal 0.1.
    /// </summary>
    public Consumable(string name, ItemType itemType, ItemCat itemClass, float weight, float heal, float thirst, float thirstHeal, float rad, float radHeal, float hunger, float hungerHeal) : base(name, itemType, itemClass, weight)
    {
        this.heal = heal;
        this.thirst = thirst;
        this.thirstHeal = thirstHeal;
        this.rad = rad;
        this.radHeal = radHeal;
        this.hunger = hunger;
        this.hungerHeal = hungerHeal;
    }
}
/// <summary>
/// Static lookup tables keyed by ItemID; all are public mutable fields built once when the type is
/// initialised.
/// </summary>
public static class Items
{
    /// <summary>
    /// Catalogue of every item; the indexer throws KeyNotFoundException for an ID not listed here.
    /// The description table that follows has an entry for each of these 25 IDs. The recipe table
    /// maps a product ID to the count of each input it consumes, e.g. Planks from 4 Log.
    /// </summary>
    public static Dictionary<ItemID, Item> get = new Dictionary<ItemID, Item>()
    {
        { ItemID.Stone, new Item("Stone", ItemType.Material, ItemCat.Material, 0.4f) },
        { ItemID.Grass, new Item("Grass", ItemType.Material, ItemCat.Material, 0.1f) },
        { ItemID.Dirt, new Item("Dirt", ItemType.Material, ItemCat.Material, 0.1f) },
        { ItemID.Sand, new Item("Sand", ItemType.Material, ItemCat.Material, 0.1f) },
        { ItemID.Aluminium, new Item("Aluminium", ItemType.Material, ItemCat.Material, 0.3f) },
        { ItemID.RawIron, new Item("Raw Iron", ItemType.Material, ItemCat.Material, 0.1f) },
        { ItemID.RawCopper, new Item("Raw Copper", ItemType.Material, ItemCat.Material, 0.1f) },
        { ItemID.Copper, new Item("Copper", ItemType.Material, ItemCat.Material, 0.2f) },
        { ItemID.Iron, new Item("Iron", ItemType.Material, ItemCat.Material, 0.4f) },
        { ItemID.Log, new Item("Log", ItemType.Material, ItemCat.Material, 0.6f) },
        { ItemID.Planks, new Item("Planks", ItemType.Material, ItemCat.Material, 0.4f) },
        { ItemID.Fibre, new Item("Fibre", ItemType.Material, ItemCat.Material, 0.1f) },
        { ItemID.Thatch, new Item("Thatch", ItemType.Material, ItemCat.Material, 0.1f) },
        { ItemID.WarpFuel, new Item("Warp Fuel", ItemType.Material, ItemCat.Material, 0.1f) },

        { ItemID.MiningBeam, new Weapon("Mining Beam", ItemType.Melee, ItemCat.Misc, 0, WeaponType.None, 0, 0) },
        { ItemID.Terraformer, new Weapon("Terraformer", ItemType.Melee, ItemCat.Misc, 0f, WeaponType.None, 0, 0) },
        { ItemID.Revolver, new Weapon("Revolver", ItemType.Gun, ItemCat.Weapon, 0.6f, WeaponType.Gun, 1, 0.3f, 6) },
        { ItemID.Knife, new Weapon("Knife", ItemType.Melee, ItemCat.Weapon, 0.5f, WeaponType.Melee, 0.3f, 0.2f) },
        { ItemID.Crowbar, new Weapon("Crowbar", ItemType.Melee, ItemCat.Weapon, 0.7f, WeaponType.Melee, 0.45f, 0.3f) },

        { ItemID.Apple, new Consumable("Apple", ItemType.Consumable, ItemCat.Food, 0.1f, 0.05f, 0, 0.05f, 0, 0, 0, 0.1f) },
        { ItemID.Orange, new Consumable("Orange", ItemType.Consumable, ItemCat.Food, 0.1f, 0.075f, 0, 0.05f, 0, 0, 0, 0.1f) },
        { ItemID.Medkit, new Consumable("Medkit", ItemType.Consumable, ItemCat.Aid, 0.3f, 1, 0, 0, 0, 0.1f, 0, 0) },
        { ItemID.Radagone, new Consumable("Radagone", ItemType.Consumable, ItemCat.Aid, 0.3f, 0.1f, 0, 0, 0, 1f, 0, 0) },
        { ItemID.DirtyWater, new Consumable("Dirty Water", ItemType.Consumable, ItemCat.Food, 0.1f, 0f, 0.1f, 0.5f, 0.1f, 0, 0, 0) },
        { ItemID.CleanWater, new Consumable("Clean Water", ItemType.Consumable, ItemCat.Food, 0.1f, 0, 0.3f, 1, 0, 0, 0, 0) },

    };
    //Used to store information about items that are deemed nescessary
    public static Dictionary<ItemID, string> description = new Dictionary<ItemID, string>()
    {
        { ItemID.Stone, "Cold and hard rock. Not much else about it." },
        { ItemID.Grass, "Why do the Spanish love this stuff so much?" },
        { ItemID.Dirt, "Ew. Dirty." },
        { ItemID.Sand, "Coarse and rough and gets everywhere." },
        { ItemID.Aluminium, "It's pronounced Aluminium" },
        { ItemID.Copper, "This stuff is sure to be useful. Somehow." },
        { ItemID.Iron, "Very sturdy, very strong, very beautiful." },

        { ItemID.Revolver, "There's those with loaded guns, and those who dig. You dig?" },
        { ItemID.Knife, "A sturdy blade. \n Try using it on trees and bushes! You might get special stuff."  },
        { ItemID.Crowbar, "[Insert half life reference in here]" },

        { ItemID.Apple, "Hey. Hey. Hey." },
        { ItemID.Orange, "Orange you glad you found me? Nyahahahah" },
        { ItemID.Medkit, "The finest in simple and effective first-aid" },
        { ItemID.Radagone, "\"Lifeforms live longer with radagone!\"" },
        { ItemID.DirtyWater, "Not recommended, but if push comes to shove." },
        { ItemID.CleanWater, "Refresh, refill, revitalise!" },

        { ItemID.Log, "[Sappy description]" },
        { ItemID.Planks, "All a-board!" },
        { ItemID.MiningBeam, "Very efficient tool in resource collection" },
        { ItemID.Fibre, "Not optic! \n\nObtained from bushes using a Knife."  },
        { ItemID.Thatch, "I am at the gender neutral bathroom, constructed on the 28th September 2013 \n\nObtained from trees using a Knife." },
        { ItemID.Terraformer, "!!WARNING!! \n\nTo be completely honest, I could not get terrain editing completely functioning. On some GPUs it doesn't work AT ALL, but on some it kinda works, but not well. USE AT YOUR OWN RISK!" },
        { ItemID.RawIron, "Not-so useful in its current state, but has great potential! Kinda like you ;)" },
        { ItemID.RawCopper, "This stuff's soft. Try refining it in the crafting menu!" },
        { ItemID.WarpFuel, "The essential fuel used for jumping long distances between Systems. Use it in the Map menu." }
    };
    //Holds ID's of recipe inputs to global item dictionary. 
    public static Dictionary<ItemID, Dictionary<ItemID, int>> recipe = new Dictionary<ItemID, Dictionary<ItemID, int>>()
    {
        { ItemID.WarpFuel, new Dictionary<ItemID, int>
        {
            { ItemID.Iron, 1 },
            { ItemID.Copper, 3 },
            { ItemID.Fibre, 3 },
        }
        },
        { ItemID.Planks, new Dictionary<ItemID, int>
        {
            { ItemID.Log, 4 },
        }
        },
        { ItemID.Iron, new Dictionary<ItemID, int>
        {
            { ItemID.RawIron, 2 },
        }
        },
        { ItemID.Copper, new Dictionary<ItemID, int>
        {
            { ItemID.RawCopper, 3 },
        }
        },
        { ItemID.Medkit, new Dictionary<ItemID, int>
        {
            { ItemID.Iron, 1 },
            { ItemID.Copper, 3 },
            { ItemID.Apple, 2 },
        }
        },
        { ItemID.Radagone, new Dictionary<ItemID, int>
        {
            { ItemID.Iron, 1 },
            { ItemID.Copper, 1 },
            { ItemID.Orange, 2 },
        }
        },
        { ItemID.CleanWater, new Dictionary<ItemID, int>
        {
            { ItemID.DirtyWater, 1 },
            { ItemID.Radagone, 1 },
        }
        },
        { ItemID.Revolver, new Dictionary<ItemID, int>
        {
            { ItemID.Iron, 8 },
            { ItemID.Copper, 6 },
            { ItemID.Planks, 3 }
        }
        },
        { ItemID.DirtyWater, new Dictionary<ItemID, int>
        {
            { ItemID.Thatch, 5 },
            { ItemID.Fibre, 1 }
        }
        },
    };
    /// <summary>
    /// Units produced per craft, keyed like recipe: 3 Raw Copper give 2 Copper, and 1 Dirty Water
    /// plus 1 Radagone give 5 Clean Water. Recipes chain, so Clean Water needs Radagone, which
    /// itself needs Iron, Copper and Orange, and Iron comes from 2 Raw Iron.
    /// </summary>
    public static Dictionary<ItemID, int> recipeAmount = new Dictionary<ItemID, int>()
    {
        { ItemID.WarpFuel, 1 },
            { ItemID.Planks, 1 },
            { ItemID.Iron, 1 },
            { ItemID.Copper, 2 },
            { ItemID.Medkit, 1 },
            { ItemID.Radagone, 2 },
            { ItemID.CleanWater, 5 },
            { ItemID.Revolver, 1 },
            { ItemID.DirtyWater, 1 },
    };
}
