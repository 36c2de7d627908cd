/*
 * Checks ConfigFile's typed get and set against a freshly written default config, the text format
 * SaveFormatter uses for inventories, and the save file round trip under the persistent data path
 * that the test setup points at a temporary folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class SaveAndConfigTests : EngineTest
{
    [Fact]
    public void ConfigSetThenGetKeepsEachType()
    {
        // Rewriting defaults first keeps values from other tests from carrying over.
        File.WriteAllText(ConfigFile.ConfigPath, JsonUtility.ToJson(new Config()));
        ConfigFile.Set(CS.FOV, 0.5f);
        ConfigFile.Set(CS.SSR, 2);
        ConfigFile.Set(CS.Bloom, false);
        Assert.Equal(0.5f, (float)ConfigFile.Get(CS.FOV));
        Assert.Equal(2, (int)ConfigFile.Get(CS.SSR));
        Assert.False((bool)ConfigFile.Get(CS.Bloom));
        // AO is never set here, so true is Config's default.
        Assert.True((bool)ConfigFile.Get(CS.AO));
        // An int for the float FOV setting throws, so Set does not convert between numeric types.
        Assert.Throws<InvalidCastException>(() => ConfigFile.Set(CS.FOV, 1));
    }

    [Fact]
    public void InventoryTextRoundTrips()
    {
        var inventory = new Dictionary<ItemID, int> { { ItemID.Copper, 3 }, { ItemID.Knife, 1 } };
        string text = SaveFormatter.InvDictionaryToJson(inventory);
        Assert.Equal("{" + (int)ItemID.Copper + ":3," + (int)ItemID.Knife + ":1}", text);
        Assert.Equal(inventory, SaveFormatter.InvJsonToDictionary(text));
        Assert.Empty(SaveFormatter.InvJsonToDictionary("{}"));
        // The repeated key 8 throws ArgumentException, as adding an existing key to a Dictionary
        // does.
        Assert.Throws<ArgumentException>(() => SaveFormatter.InvJsonToDictionary("{8:1,8:2}"));
    }

    [Fact]
    public void SaveThenLoadUsesPersistentDataPath()
    {
        Assert.StartsWith(TestSetup.ConfigHome, Application.persistentDataPath);
        SaveFormatter.Save(3, new FormattedSave { valid = true, playerX = 12.5f, fuel = 4, inventory = "{8:2}" });
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "save3.dat")));
        FormattedSave loaded = SaveFormatter.Load(3);
        Assert.True(loaded.valid);
        Assert.Equal(12.5f, loaded.playerX);
        Assert.Equal(4, loaded.fuel);
        Assert.Equal("{8:2}", loaded.inventory);
        SaveFormatter.Delete(3);
        Assert.False(SaveFormatter.SaveExists(3));
        // A deleted slot loads as null rather than as a save marked invalid.
        Assert.Null(SaveFormatter.Load(3));
    }
}
