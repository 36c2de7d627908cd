/*
 * Exercises the main menu scene: the config file written on first start, the five save slots
 * behind Play, deleting, continuing and starting a game, and Quit. Saves are set up before the
 * menu loads, through SaveFormatter.Save or as raw JSON at the slot's path, and Engine.Reset
 * splits a test into separate starts.
 */
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MainMenuTests : EngineTest
{
    /// <summary>
    /// Slot files sit under the persistent data path, slot 2 as save2.dat; the tests expect
    /// SaveFormatter to use the same place.
    /// </summary>
    static string SavePath(int i) => Path.Combine(Application.persistentDataPath, "save" + i + ".dat");

    static void StartGame() => LoadScene("MainMenu");

    static string SlotText(int i) => GameObject.Find("Slot " + i).GetComponentInChildren<TMP_Text>().text;

    [Fact]
    public void FirstStartWritesDefaultConfigAndLaterStartKeepsIt()
    {
        StartGame();
        Assert.Equal(JsonUtility.ToJson(new Config()), File.ReadAllText(ConfigFile.ConfigPath));
        ConfigFile.Set(CS.FOV, 0.25f);
        Engine.Reset();
        StartGame();
        // After the reset, the second start reads the saved 0.25 rather than writing the default
        // again.
        Assert.Equal(0.25f, (float)ConfigFile.Get(CS.FOV));
    }

    [Fact]
    public void PlayShowsTheFiveSlotsAndBackReturns()
    {
        SaveFormatter.Save(0, new FormattedSave { valid = true, inventory = "{}" });
        // A file holding a default FormattedSave has valid false, so slot 1 reads Invalid, while
        // slots with no file read Empty.
        File.WriteAllText(SavePath(1), JsonUtility.ToJson(new FormattedSave()));
        StartGame();
        Click("Play");
        Assert.Equal(new[] { "Save 0", "Invalid", "Empty", "Empty", "Empty" }, Enumerable.Range(0, 5).Select(SlotText));
        Assert.Null(GameObject.Find("Title"));
        Click("Back");
        Assert.NotNull(GameObject.Find("Title"));
        Assert.Null(GameObject.Find("Slot 0"));
    }

    [Fact]
    public void DeleteRemovesTheSlotFile()
    {
        SaveFormatter.Save(2, new FormattedSave { valid = true, inventory = "{}" });
        StartGame();
        Click("Play");
        Assert.Equal("Save 2", SlotText(2));
        Click("Delete 2");
        Assert.False(File.Exists(SavePath(2)));
        Assert.Equal("Empty", SlotText(2));
    }

    [Fact]
    public void ContinueAppliesTheSave()
    {
        // The saved player stands on top of a planet of the saved system: a continued game is no first landing.
        PlayerPrefs.SetInt("SystemX", 3);
        PlayerPrefs.SetInt("SystemY", 4);
        LoadScene("TestScene");
        TestPlanet planet = GameObject.FindGameObjectWithTag("Planet").GetComponent<TestPlanet>();
        // One unit beyond the planet's targetRadius, straight up from its centre: the ground the
        // saved player should stand on.
        Vector3 ground = planet.transform.position + Vector3.up * (planet.targetRadius + 1);
        // Clears the scene that was loaded only to measure the planet, so the menu starts as in a
        // fresh run.
        Engine.Reset();
        // The inventory is JSON keyed by the ItemID's integer value, here three Copper.
        SaveFormatter.Save(1, new FormattedSave
        {
            valid = true, insideShip = true, playerX = ground.x, playerY = ground.y, playerZ = ground.z, playerRotationY = 45,
            shipX = 5, shipY = 6, shipZ = 7, shipLanded = true, systemX = 3, systemY = 4, fuel = 7,
            inventory = "{" + (int)ItemID.Copper + ":3}", sunRotationX = 10,
            health = 0.4f, shield = 0.3f, hunger = 0.6f, thirst = 0.7f, radiation = 0.8f,
        });
        StartGame();
        Click("Play");
        Click("Slot 1");
        Engine.Run(0.5f);
        // Only TestScene remains loaded, so continuing replaced the menu scene.
        Assert.Equal(new[] { "TestScene" }, Enumerable.Range(0, SceneManager.sceneCount).Select(i => SceneManager.GetSceneAt(i).name));
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        Assert.True(player.GetComponent<Movement>().grounded && Vector3.Distance(player.transform.position, ground) < 0.2f);
        Assert.True(player.GetComponent<Movement>().insideShip);
        Assert.Equal(3, player.GetComponent<PlayerInfo>().inventory[ItemID.Copper]);
        Assert.Single(player.GetComponent<PlayerInfo>().inventory);
        PlayerInfo info = player.GetComponent<PlayerInfo>();
        // Stats are rounded to one decimal before comparing them with the saved values.
        Assert.Equal(new[] { 0.4, 0.3, 0.6, 0.7, 0.8 }, new[] { info.health, info.shield, info.hunger, info.thirst, info.radiation }.Select(v => System.Math.Round(v, 1)));
        Assert.Equal(new Vector3(5, 6, 7), GameObject.FindGameObjectWithTag("Ship").transform.position);
        Assert.True(GameObject.FindGameObjectWithTag("Ship").GetComponent<NewShipMovement>().landed);
        Assert.Equal(new Vector3Int(3, 4, 0), PlayerInfo.System);
        Assert.Equal(7, PlayerPrefs.GetInt("Fuel"));
        Assert.Equal(1, PlayerPrefs.GetInt("currentSave"));
        Assert.Equal(10f, GameObject.FindGameObjectWithTag("MainLight").transform.eulerAngles.x, 3);
    }

    [Fact]
    public void NewGameStartsWithNoFuelInARandomSystem()
    {
        PlayerPrefs.SetInt("Fuel", 9);
        StartGame();
        Click("Play");
        Click("Slot 4");
        Engine.Run(0.1f);
        Assert.NotNull(GameObject.FindGameObjectWithTag("Player"));
        // The default of -1 tells a missing Fuel key from one set to 0, so the earlier 9 must have
        // been overwritten.
        Assert.Equal(0, PlayerPrefs.GetInt("Fuel", -1));
        Vector3Int system = PlayerInfo.System;
        // The new system's x and y must lie between -1000 and 999 inclusive, and z must be 0.
        Assert.InRange(system.x, -1000, 999);
        Assert.InRange(system.y, -1000, 999);
        Assert.Equal(0, system.z);
        Assert.Equal(4, PlayerPrefs.GetInt("currentSave"));
    }

    [Fact]
    public void QuitEndsTheProgram()
    {
        StartGame();
        Click("Quit");
        // Checks the quit request flag on Engine rather than a process exit.
        Assert.True(Engine.quitRequested);
    }
}
