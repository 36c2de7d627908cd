/*
 * Drives the pause menu of a running game through simulated key presses, text commands and direct
 * button calls, then checks menu state, cursor lock, applied settings, the written config and save
 * files, and scene loading. The static helpers look up the menu, tabs, post-processing effects and
 * selected option by name or tag each time they are read, so they always reflect the current
 * scene. Play loads the main menu, starts a slot and presses Escape, so each test begins with the
 * pause menu open.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : EngineTest
{
    static SettingsMain Menu => GameObject.Find("MenuBG").GetComponent<SettingsMain>();
    /// <summary>
    /// The index follows the tab order asserted in the first test: 0 Return, 1 Settings, 2 Save
    /// Game, 3 Quit.
    /// </summary>
    static SettingsTab Tab(int i) => SettingsMain.settingsTabs[i].linkedTabClass;
    static T Get<T>(string tag) => GameObject.FindGameObjectWithTag(tag).GetComponent<T>();
    /// <summary>
    /// Gives null when the profile holds no setting of type T, because TryGetSettings leaves the
    /// out value at its default.
    /// </summary>
    static T Fx<T>() where T : PostProcessEffectSettings { Get<PostProcessVolume>("PPV").profile.TryGetSettings(out T s); return s; }
    /// <summary>
    /// The selected UI element sits under its option's object, and that parent holds the option's
    /// label text.
    /// </summary>
    static string Selected => EventSystem.current.currentSelectedGameObject.transform.parent.GetComponentInChildren<TMP_Text>().text;
    static bool Locked => Cursor.lockState == CursorLockMode.Locked;
    /// <summary>
    /// Joins every loaded scene name in load order, so one string comparison checks both which
    /// scenes are loaded and that no others remain.
    /// </summary>
    static string Loaded => string.Join(",", Enumerable.Range(0, SceneManager.sceneCount).Select(i => SceneManager.GetSceneAt(i).name));

    static void Do(params string[] lines) { foreach (string l in lines) Commands.Run(l); }

    static void PressKey(string key, int times = 1)
    {
        // Press already steps one frame with the key held, and the extra Step gives each press a
        // second frame.
        for (int i = 0; i < times; i++) { Press("<Keyboard>/" + key); Engine.Step(); }
    }

    static void Play(int slot)
    {
        LoadScene("MainMenu");
        // The short wait lets the slot's scene finish loading before Escape is sent.
        Do("click Play", "click Slot " + slot, "wait 0.2");
        PressKey("escape");
    }

    [Fact]
    public void EscapeOpensAndClosesThePauseMenu()
    {
        Play(0);
        var light = GameObject.Find("Flashlight").GetComponent<Light>();
        Assert.True(Menu.isOpen && !Locked);
        // Sorting by descending local y orders the tabs top to bottom, so the joined labels read
        // in on-screen order.
        var tabs = GameObject.Find("Tabs").GetComponentsInChildren<TMP_Text>().OrderBy(t => -t.transform.parent.localPosition.y);
        Assert.Equal("Return Settings Save Game Quit", string.Join(" ", tabs.Select(t => t.text)));
        // F is pressed while the menu is open, and the check after closing expects the flashlight
        // to still be off.
        PressKey("f");
        Do("hover Settings");
        Assert.True(Tab(1).selected && Tab(1).GetComponent<Animator>().GetBool("Selected") && Menu.selectedTabNum == 1);
        PressKey("escape");
        // Closing the menu destroys the tab objects, so Find returns null.
        Assert.True(!Menu.isOpen && GameObject.Find("Tabs") == null && Locked && !light.enabled);
        PressKey("f");
        Assert.True(light.enabled);
        PressKey("escape");
        Do("click Return");
        Assert.True(!Menu.isOpen && Locked);
    }

    [Fact]
    public void KeysMoveThroughTabsOptionsAndSectionsToTheEnds()
    {
        Play(0);
        PressKey("upArrow");
        Assert.Equal(0, Menu.selectedTabNum);
        // Five presses down from tab 0 go past the last tab, index 3, and selection must stop
        // there rather than wrap.
        PressKey("downArrow", 5);
        Assert.True(Tab(3).selected && !Tab(2).selected && Menu.selectedTabNum == 3);
        PressKey("upArrow", 2);
        // Two presses up from Quit land on Settings, and Enter opens its options.
        PressKey("enter");
        PressKey("upArrow");
        Assert.Equal("Debug density", Selected);
        PressKey("downArrow");
        Assert.Equal("Test button", Selected);
        PressKey("q");
        // Five presses of E from the first section must stop at the last section, index 3, where
        // Mouse Sensitivity lives.
        PressKey("e", 5);
        PressKey("downArrow", 2);
        Assert.Equal((3, "Mouse Sensitivity"), (Menu.selectedSectionNum, Selected));
        // Backspace leaves the options, clearing the button selection to -1 while Settings stays
        // the selected tab.
        PressKey("backspace");
        Assert.True(Menu.selectedButtonNum == -1 && Tab(1).selected);
    }

    [Fact]
    public void OptionsStartFromTheStoredValueApplyAndStoreIt()
    {
        Play(0);
        // FOV is stored before Settings opens, so the camera value read after clicking Video shows
        // options start from the stored value: 0.25 gives 77.5 degrees, and 0.5 later gives 95.
        ConfigFile.Set(CS.FOV, 0.25f);
        Do("click Settings");
        Assert.Equal(4, GameObject.Find("Section Tabs").transform.childCount);
        Assert.Equal("text reset", GameObject.Find("Text Option(Clone)").GetComponentInChildren<TMP_InputField>().textComponent.text);
        Do("click Video");
        Assert.Equal(77.5f, Camera.main.fieldOfView);
        Do("set FOV 0.5", "set Screenspace Reflections Medium", "set Ambient Occlusion false", "set Bloom false", "set Outline true",
            "set Atmosphere Quality 0.5", "set Render Distance 0.5", "set Grass Density 1", "set Screen mode Windowed", "set Options Scrollbar 1");
        var atmosphere = Camera.main.GetComponent<AtmosphereRenderer>();
        var ssr = Fx<ScreenSpaceReflections>();
        Assert.Equal((true, ScreenSpaceReflectionPreset.Medium, true), (ssr.active, ssr.preset.value, ssr.preset.overrideState));
        Assert.Contains("ScreenSpaceReflections on Medium (override)", Get<PostProcessVolume>("PPV").effects);
        Assert.Equal((false, false, true), (Fx<AmbientOcclusion>().active, Fx<Bloom>().active, Fx<PostProcessOutline>().active));
        Assert.Equal((true, 7), (atmosphere.renderAtmosphere, atmosphere.scatterPoints));
        Assert.Equal((95f, 140, FullScreenMode.Windowed), (Camera.main.fieldOfView, Get<MeshGenerator>("ChunkGenerator").viewDistance, Screen.fullScreenMode));
        Assert.Equal(-12.21f - 52 + 3 * 89.2f, GameObject.Find("Slider Option(Clone)").transform.localPosition.y, 2);
        Do("set Screenspace Reflections Off", "set Atmosphere Quality 0", "click Controls", "set Mouse Sensitivity 1", "click Audio", "set Master Volume 0.3");
        Assert.False(ssr.active || atmosphere.renderAtmosphere);
        Assert.Equal((65.05f, 0.3f), (Get<Movement>("Player").mouseSensitivity, AudioListener.volume));
        // Fields left out of the initializer keep Config's defaults, so the exact comparison also
        // checks that nothing else in the file changed.
        Assert.Equal(JsonUtility.ToJson(new Config { FOV = 0.5f, SSR = 0, AO = false, bloom = false, outline = true, atmosphereQuality = 0, grassDensity = 1 }), System.IO.File.ReadAllText(ConfigFile.ConfigPath));
    }

    [Fact]
    public void SaveGameWritesTheCurrentSlot()
    {
        Play(2);
        // The saved fuel comes from this PlayerPrefs value.
        PlayerPrefs.SetInt("Fuel", 6);
        // Invoking the Save Game tab's click handler directly skips menu navigation.
        Tab(2).GetComponent<Button>().onClick.Invoke();
        FormattedSave save = SaveFormatter.Load(2);
        Transform p = Get<Transform>("Player");
        Assert.True(save.valid && save.fuel == 6 && save.shipZ == Get<Transform>("Ship").position.z);
        // The stored player position is expected half a unit along the player's up direction.
        Assert.Equal(p.position + p.up * 0.5f, new Vector3(save.playerX, save.playerY, save.playerZ));
    }

    [Fact]
    public void QuitReturnsToAWorkingMainMenu()
    {
        Play(2);
        Do("click Save Game", "click Quit");
        // Right after Quit only the loading screen is loaded, and the main menu replaces it after
        // a short wait.
        Assert.Equal("LoadingScreen", Loaded);
        Do("wait 0.05");
        // The current event system must belong to the new MainMenu scene, or later clicks would
        // not reach the menu.
        Assert.Equal(("MainMenu", "MainMenu"), (Loaded, EventSystem.current.gameObject.scene.name));
        Do("click Play");
        Do("click Slot 2", "wait 0.1");
        // The ship is restored from the slot saved just before quitting.
        Assert.Equal(SaveFormatter.Load(2).shipZ, Get<Transform>("Ship").position.z);
        PressKey("escape");
        Assert.True(Menu.isOpen);
    }
}
