/*
 * Builds the pause menu from a static table of tabs, sections and options and drives keyboard or
 * gamepad navigation over it. Start creates one tab object per entry and wires its click either to
 * an action delegate or to MenuManager.LoadMenu. Update toggles the menu on the OpenClose action,
 * then moves a highlight across the tabs or, after a menu tab is entered, across the current
 * section's options. Most option callbacks apply a value to the engine and store it through
 * ConfigFile, and read it back on start. CloseMenu restores player and ship control and relocks
 * the cursor.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.Rendering.PostProcessing;

public class SettingsMain : MonoBehaviour
{
    /// <summary>
    /// Created in OnEnable and read in every Update, so it exists before the first Update runs.
    /// </summary>
    Controls controls;

    Animator animator;
    public GameObject settingsTab;
    [SerializeField] GameObject player;
    [SerializeField] PlayerInfo playerInfo;
    [SerializeField] Movement playerMovement;
    [SerializeField] InputActionAsset controlsAsset;
    public Transform settingsTabParent;

    /// <summary>
    /// Toggled by the OpenClose action in Update and forced false by CloseMenu; it also drives the
    /// animator's Open flag.
    /// </summary>
    public bool isOpen;
    /// <summary>
    /// Index into settingsTabs of the highlighted tab; keyboard navigation sets it here, and
    /// SettingsTab sets it when the pointer enters a tab.
    /// </summary>
    public int selectedTabNum;
    /// <summary>
    /// -1 means the highlight moves across tabs; 0 or more is the option index within the current
    /// section of an entered menu tab.
    /// </summary>
    public int selectedButtonNum = -1;
    /// <summary>
    /// Index of the section inside the entered menu tab, clamped to that menu's section count.
    /// </summary>
    public int selectedSectionNum;

    public MenuManager mm;

    //Gameobjects to not disable when loading the menu
    public List<GameObject> childrenToHide = new List<GameObject>();

    /// <summary>
    /// The list is static, so its lambdas cannot reach an instance and find the menu through the
    /// "MenuMain" tag instead. Start writes each entry's linkedTabClass, so these entries hold
    /// scene references set by the latest Start.
    /// </summary>
    public static List<SettingsTabButton> settingsTabs = new List<SettingsTabButton>
    {
        new SettingsTabButtonAction("Return", () => { GameObject.FindGameObjectWithTag("MenuMain").GetComponent<SettingsMain>().CloseMenu(); return true; }),
        new SettingsTabButtonMenu("Settings", new SettingsMenu("Settings", new List<SettingsSection>()
        {
            new SettingsSection("General", new List<SettingsOption>()
            {
                new SettingsToggle(
                    name: "Debug density",
                    info: "Debugging purposes, leave on",

                    onChange: (bool val) => { return true; },
                    onStart: () => { return false; }),
                new SettingsButton(
                    text: "Test button",
                    info: "This is a test button",

                    function: () => { print("You just clicked the test button!"); return true; }),
                 new SettingsButton(
                    text: "Test button 2",
                    info: "This is a test button",

                    function: () => { print("You just clicked the other test button!"); return true; }),
                new SettingsTextInput(
                    name: "Test text input",
                    info: "This is a test",

                    onChange: (string text) => { return true; },
                    onStart: () => { return "text reset"; }),
                new SettingsChoice(
                    name: "Test choice",
                    info: "This is a test",

                    choices: new List<string>{ "Test Option 1", "Test Option 2", "Test Option 3", "Test Option 4" },
                    onChange: (int value) => { return true; },
                    onStart: () => { return 3; }),
            }),
            new SettingsSection("Audio", new List<SettingsOption>()
            {
                new SettingsSlider(
                    name: "Master Volume",
                    info: "Controls the master volume",

                    onChange: (float value) => { AudioListener.volume = value;  return true; },
                    onStart: () => { return AudioListener.volume; })
            }),
            new SettingsSection("Video", new List<SettingsOption>() 
            {
                new SettingsChoice(
                    name: "Screen mode",
                    info: "Changes the fullscreen mode",

                    choices: new List<string> { "Fullscreen", "Borderless", "Windowed" },

                    onChange: (int val) => 
                    {
                        // Indices follow the choices order Fullscreen, Borderless, Windowed; any
                        // other value leaves the mode unchanged but still returns true.
                        switch (val)
                        {
                            case 0:
                                Screen.fullScreenMode = FullScreenMode.ExclusiveFullScreen;
                                break;
                            case 1:
                                Screen.fullScreenMode = FullScreenMode.FullScreenWindow;
                                break;
                            case 2:
                                Screen.fullScreenMode = FullScreenMode.Windowed;
                                break;
                        }
                        return true;
                    },
                    onStart: () => 
                    {
                        // Maps the current mode back to a choice index; a mode without an entry,
                        // such as MaximizedWindow, shows as Fullscreen.
                        switch (Screen.fullScreenMode)
                        {
                            case FullScreenMode.ExclusiveFullScreen:
                                return 0;
                            case FullScreenMode.FullScreenWindow:
                                return 1;
                            case FullScreenMode.Windowed:
                                return 2;

                            default:
                                return 0;
                        }
                    }),

                new SettingsSlider(
                    name: "FOV",
                    info: "Changes the FOV",

                    onChange: (float val) => 
                    {
                        // Maps the value linearly onto degrees: 0 gives 60, 0.5 gives 95 and 1
                        // gives 130. The raw value, not the angle, is what gets saved.
                        Camera.main.fieldOfView = val * 70f + 60f;
                        ConfigFile.Set(CS.FOV, val);
                        return true;
                    },
                    onStart: () => 
                    {
                        return (float) ConfigFile.Get(CS.FOV);
                    }),

                new SettingsChoice(
                    name: "Screenspace Reflections",
                    info: "Change level of SSR",

                    choices: new List<string> { "Off", "Low", "Medium", "High", "Ultra" },

                    onChange: (int val) => 
                    {
                        ScreenSpaceReflections ssr;
                        // The effect is fetched from the profile of the volume tagged "PPV" on
                        // every change rather than cached.
                        GameObject.FindGameObjectWithTag("PPV").GetComponent<PostProcessVolume>().profile.TryGetSettings(out ssr);

                        // Turned on before the switch so that only the Off case, which turns it
                        // back off, leaves reflections disabled; an index outside 0 to 4 keeps the
                        // current preset but still enables the effect.
                        ssr.active = true;

                        // Indices follow the choices order Off, Low, Medium, High, Ultra. Ultra
                        // maps to Overkill. The profile's own preset is edited in place: the volume
                        // applies the parameters it gathered when the effect was made.
                        switch (val)
                        {
                            case 0:
                                ssr.preset.value = ScreenSpaceReflectionPreset.Lower;
                                ssr.active = false;
                                break;
                            case 1:
                                ssr.preset.value = ScreenSpaceReflectionPreset.Low;
                                break;
                            case 2:
                                ssr.preset.value = ScreenSpaceReflectionPreset.Medium;
                                break;
                            case 3:
                                ssr.preset.value = ScreenSpaceReflectionPreset.High;
                                break;
                            case 4:
                                ssr.preset.value = ScreenSpaceReflectionPreset.Overkill;
                                break;
                        }

                        // Marks the preset as overridden so the volume uses the value set above
                        // rather than the default.
                        ssr.preset.overrideState = true;
                        ConfigFile.Set(CS.SSR, val);
                        return true;
                    },
                    onStart: () => 
                    {
                        // Cast to int to match the choice index that onChange stores.
                        return (int) ConfigFile.Get(CS.SSR);
                    }),
                new SettingsToggle(
                    name: "Ambient Occlusion",
                    info: "Ambient Occlusion",

                    onChange: (bool val) => 
                    {
                        AmbientOcclusion ao;
                        GameObject.FindGameObjectWithTag("PPV").GetComponent<PostProcessVolume>().profile.TryGetSettings(out ao);

                        // The toggle maps straight onto the effect's active flag, with no quality
                        // level involved.
                        ao.active = val;
                        ConfigFile.Set(CS.AO, val);
                        return true;
                    },
                    onStart: () => 
                    {
                        return (bool) ConfigFile.Get(CS.AO);
                    }),

                new SettingsToggle(
                    name: "Bloom",
                    info: "Enables or disables Bloom",

                    onChange: (bool val)=>
                    {
                        Bloom bloom;
                        GameObject.FindGameObjectWithTag("PPV").GetComponent<PostProcessVolume>().profile.TryGetSettings(out bloom);

                        bloom.active = val;
                        ConfigFile.Set(CS.Bloom, val);
                        return true;
                    },
                    onStart: () => 
                    { 
                        return (bool) ConfigFile.Get(CS.Bloom);
                    }),

                new SettingsToggle(
                    name: "Outline",
                    info: "Outline",

                    onChange: (bool val) => 
                    {
                        // Uses an inline out variable, but the outline effect is otherwise looked
                        // up the same way as the built-in effects.
                        GameObject.FindGameObjectWithTag("PPV").GetComponent<PostProcessVolume>().profile.TryGetSettings(out PostProcessOutline outline);

                        outline.active = val;
                        ConfigFile.Set(CS.Outline, val);
                        return true;
                    },
                    onStart: () => 
                    {
                        return (bool) ConfigFile.Get(CS.Outline);
                    }),


                new SettingsSlider(
                    name: "Atmosphere Quality",
                    info: "Draw Atmospheres",

                    onChange: (float val) => 
                    {
                        // Found on the main camera on each change; the quality is saved before it
                        // is applied.
                        AtmosphereRenderer ar = Camera.main.gameObject.GetComponent<AtmosphereRenderer>();
                        ConfigFile.Set(CS.AtmosphereQuality, val);

                        // Zero turns atmospheres off entirely; any other value keeps them on and
                        // sets the sample counts.
                        if (val == 0)
                        {
                            ar.renderAtmosphere = false;
                        }
                        else
                        {
                            ar.renderAtmosphere = true;
                            // Both sample counts scale from 2 at 0 to 12 at 1: 0.5 gives 7, and
                            // 0.04 gives 2.4, which rounds to 2.
                            ar.scatterPoints = Mathf.RoundToInt(val * 10 + 2);
                            ar.depthPoints = Mathf.RoundToInt(val * 10 + 2);
                        }


                        return true;
                    },
                    onStart: () => 
                    {
                        return (float) ConfigFile.Get(CS.AtmosphereQuality);
                    }),

                new SettingsSlider(
                    name: "Render Distance",
                    info: "Render Distance",

                    onChange: (float val) => 
                    {
                        // Only the first object tagged "ChunkGenerator" is changed; the value maps
                        // to 30 at 0 and 250 at 1, so 0.5 gives 140.
                        GameObject.FindGameObjectWithTag("ChunkGenerator").GetComponent<MeshGenerator>().viewDistance = Mathf.RoundToInt(val * 220 + 30);
                        ConfigFile.Set(CS.RenderDistance, val);
                        return true;
                    },
                    onStart: () => 
                    { 
                        return (float) ConfigFile.Get(CS.RenderDistance);
                    }),

                new SettingsSlider(
                    name: "Grass Density",
                    info: "Grass Density",

                    onChange: (float val) => 
                    {
                        ConfigFile.Set(CS.GrassDensity, val);
                        // Unlike render distance, every chunk generator is visited, and those with
                        // a fixed map size are skipped.
                        foreach (GameObject go in GameObject.FindGameObjectsWithTag("ChunkGenerator"))
                        {
                            MeshGenerator mg = go.GetComponent<MeshGenerator>();
                            if (!mg.fixedMapSize)
                            {
                                // The grass material's uniform tessellation is set to five times
                                // the value, so 0.5 gives 2.5, and the generator then refreshes
                                // its chunk materials.
                                mg.grassMat.SetFloat("_TessellationUniform", val * 5);
                                mg.RefreshChunkMats();
                            }
                        }
                        return true;
                    },
                    onStart: () => 
                    {
                        return (float) ConfigFile.Get(CS.GrassDensity);
                    }),
            }),
            new SettingsSection("Controls", new List<SettingsOption>()
            {
                new SettingsSlider(
                    name: "Mouse Sensitivity",
                    info: "Mouse Sensitivity",

                    onChange: (float value) =>
                    {
                        ConfigFile.Set(CS.MouseSensitivity, value);
                        // Maps 0 to 0.05 and 1 to 65.05, so 0.5 gives 32.55. The static lambda
                        // reaches playerMovement through the menu's tagged object.
                        GameObject.FindGameObjectWithTag("MenuMain").GetComponent<SettingsMain>().playerMovement.mouseSensitivity = value * 65f + 0.05f;
                        return true;
                    },
                    onStart: () =>
                    {
                        return (float) ConfigFile.Get(CS.MouseSensitivity);
                    })
            })
        }, new List<SettingsButton>()
        {
            new SettingsButton(
            "Apply",
            "Applies settings",
            () => { print("Apply button clicked"); return true; })
        })),

        new SettingsTabButtonAction("Save Game", () => { print("Save"); 
                // The static lambda reaches the instance's player data through the "MenuMain" tag.
                SettingsMain mainMenu = GameObject.FindGameObjectWithTag("MenuMain").GetComponent<SettingsMain>();
                // The save slot number comes from the "currentSave" PlayerPrefs key.
                SaveFormatter.Save(PlayerPrefs.GetInt("currentSave"), SaveFormatter.MakeSave(mainMenu.playerInfo, mainMenu.playerMovement));
            return true; }),
        new SettingsTabButtonAction("Quit", () => 
        {
            // Each step starts inside the previous step's completed callback. The loading screen
            // is added before TestScene is removed, and the loading screen is removed only after
            // MainMenu has loaded.
            SceneManager.LoadSceneAsync("LoadingScreen", LoadSceneMode.Additive).completed += ao0 => 
            {
                SceneManager.UnloadSceneAsync("TestScene").completed += ao1 =>
                {
                    SceneManager.LoadSceneAsync("MainMenu", LoadSceneMode.Additive).completed += ao2 => 
                    {
                        SceneManager.UnloadSceneAsync("LoadingScreen");

                        //force reload the event system
                        GameObject eventSys = GameObject.Find("EventSystem");
                        // A disable then enable cycle re-runs the object's disable and enable
                        // handlers without destroying it.
                        eventSys.SetActive(false);
                        eventSys.SetActive(true);
                    };
                };
            }; 
            return true; 
        })
    };

    void OnEnable()
    {
        // A fresh Controls instance is made on each enable, and its Menu actions are read in
        // Update.
        controls = new Controls();
        controls.Enable();
    }

    void OnDisable()
    {
        // Stops the actions so a disabled menu reacts to no input.
        controls.Disable();
    }

    void Start()
    {
        // The animator must be cached before CloseMenu, at the end of Start, sets its Open flag.
        animator = GetComponent<Animator>();


        //populate the settingsTabs
        for (int i = 0; i < settingsTabs.Count; i++)
        {
            // One tab object per entry in list order, so each tab's index matches its list index.
            GameObject obj = Instantiate(settingsTab);
            obj.transform.SetParent(settingsTabParent);
            obj.transform.localScale = new Vector3(1, 1, 1);
            // Tabs stack downward 54 units apart from -29: index 0 sits at -29 and index 2 at
            // -137.
            obj.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -29 - (i * 54));
            obj.GetComponentInChildren<TMP_Text>().text = settingsTabs[i].name;
            // Links the entry to its tab object, which navigation later highlights through
            // OnPointerEnter and OnPointerExit.
            settingsTabs[i].linkedTabClass = obj.GetComponent<SettingsTab>();
            settingsTabs[i].linkedTabClass.myTabNum = i;

            if (settingsTabs[i] is SettingsTabButtonAction)
            {
                SettingsTabButtonAction button = settingsTabs[i] as SettingsTabButtonAction;

                // The listener captures button, a fresh local on each pass, so each tab calls its
                // own function; the returned bool is discarded.
                obj.GetComponent<Button>().onClick.AddListener(delegate
                { button.function.DynamicInvoke(); });
            }
            else if (settingsTabs[i] is SettingsTabButtonMenu)
            {
                SettingsTabButtonMenu button = settingsTabs[i] as SettingsTabButtonMenu;

                obj.GetComponent<Button>().onClick.AddListener(delegate 
                {
                    // MenuManager is found by tag when the tab is clicked, not during Start.
                    GameObject.FindGameObjectWithTag("MenuManager").GetComponent<MenuManager>().LoadMenu(button.menu);
                });
            }
            

        }


        // Replaces the serialized playerMovement with the tagged player's component. Both lookups
        // must come before CloseMenu, which enables both movements.
        playerMovement = GameObject.FindGameObjectWithTag("Player").GetComponent<Movement>();
        shipMovement = GameObject.FindGameObjectWithTag("Ship").GetComponent<NewShipMovement>();


        CloseMenu();
    }

    NewShipMovement shipMovement;

    /// <summary>
    /// The open toggle is handled first, so the frame that opens the menu also processes navigation
    /// input, and a frame that closes it skips navigation.
    /// </summary>
    void Update()
    {
        //Open/Close menu
        if (controls.Menu.OpenClose.triggered)
        {
            isOpen = !isOpen;

            if (isOpen == true)
            {
                Cursor.lockState = CursorLockMode.None;

                foreach (GameObject child in childrenToHide)
                {
                    child.SetActive(true);
                }

                // Player and ship input stop while the menu is open; CloseMenu turns them back on.
                playerMovement.OnDisable();
                shipMovement.OnDisable();
            }
            else
            {
                // Closing goes through CloseMenu so the cursor lock, hidden objects and movement
                // are restored in one place.
                CloseMenu();
            }

            // On the opening path this is the only place the Open flag is set.
            animator.SetBool("Open", isOpen);
        }

        //Navigating the menu
        if (isOpen)
        {
            //Which navigation mode we're in
            if (selectedButtonNum != -1)
            {
                //reset all settings tabs
                for (int i = 0; i < settingsTabs.Count; i++)
                {
                    // Clears every tab highlight on each frame while options are navigated, so no
                    // tab appears selected.
                    settingsTabs[i].linkedTabClass.OnPointerExit(null);
                }

                //Moving cursor around
                if (controls.Menu.Navigate.triggered)
                {
                    // The cast holds because option mode is entered only through Accept on a
                    // SettingsTabButtonMenu.
                    SettingsTabButtonMenu localTab = settingsTabs[selectedTabNum] as SettingsTabButtonMenu;
                    Vector2 value = controls.Menu.Navigate.ReadValue<Vector2>();

                    // Up reads as positive y and so lowers the index: from option 2, up moves to 1
                    // and down moves to 3, before clamping to the section's range.
                    selectedButtonNum -= Mathf.RoundToInt(value.y);
                    selectedButtonNum = Mathf.Clamp(selectedButtonNum, 0, localTab.menu.sections[selectedSectionNum].options.Count - 1);

                    // Select focuses the option's UI control so the event system follows the
                    // highlight.
                    localTab.menu.sections[selectedSectionNum].options[selectedButtonNum].Select.Invoke();
                }

                //Clicking sections
                if (controls.Menu.Accept.triggered)
                {
                    SettingsTabButtonMenu localTab = settingsTabs[selectedTabNum] as SettingsTabButtonMenu;
                    // Accept only runs Select again on the current option.
                    localTab.menu.sections[selectedSectionNum].options[selectedButtonNum].Select.Invoke();
                }

                //Leave
                if (controls.Menu.Back.triggered)
                {
                    // Highlights the tab being left again; -1 returns navigation to the tab list.
                    settingsTabs[selectedTabNum].linkedTabClass.OnPointerEnter(null);
                    selectedButtonNum = -1;
                }

                //Sections
                if (controls.Menu.Sections.triggered)
                {
                    SettingsTabButtonMenu localTab = settingsTabs[selectedTabNum] as SettingsTabButtonMenu;

                    // The section axis is read as a float and rounded, so -1 moves to the previous
                    // section and 1 to the next, clamped to the menu's sections.
                    selectedSectionNum += Mathf.RoundToInt(controls.Menu.Sections.ReadValue<float>());
                    selectedSectionNum = Mathf.Clamp(selectedSectionNum, 0, localTab.menu.sections.Count - 1);

                    // The chosen section is passed to LoadOptions before any of its options are
                    // selected.
                    mm.LoadOptions(localTab.menu.sections[selectedSectionNum]);

                    // Every section change restarts at that section's first option.
                    selectedButtonNum = 0;

                    localTab.menu.sections[selectedSectionNum].options[selectedButtonNum].Select.Invoke();
                }
            }
            //General navigation
            else
            {
                //Clicking tabs
                if (controls.Menu.Accept.triggered)
                {
                    // Invokes the same onClick listeners a mouse click would, so action tabs run
                    // their function and menu tabs load their menu.
                    settingsTabs[selectedTabNum].linkedTabClass.gameObject.GetComponent<Button>().onClick.Invoke();

                    if (settingsTabs[selectedTabNum] is SettingsTabButtonMenu)
                    {
                        // Only menu tabs switch to option mode, starting at section 0, option 0;
                        // action tabs stay in tab mode.
                        selectedButtonNum = 0;
                        selectedSectionNum = 0;
                    }
                }

                //Moving cursor around
                if (controls.Menu.Navigate.triggered)
                {
                    Vector2 value = controls.Menu.Navigate.ReadValue<Vector2>();
                    // The old tab loses its highlight before the index moves; the new one is then
                    // highlighted, which also writes selectedTabNum back through SettingsTab.
                    settingsTabs[selectedTabNum].linkedTabClass.OnPointerExit(null);

                    // Same sign rule as options: up lowers the index, which is then clamped to the
                    // tab count.
                    selectedTabNum -= Mathf.RoundToInt(value.y);
                    selectedTabNum = Mathf.Clamp(selectedTabNum, 0, settingsTabs.Count - 1);

                    settingsTabs[selectedTabNum].linkedTabClass.OnPointerEnter(null);
                }
            }
        }
    }

    /// <summary>
    /// Puts the menu in its closed state; it is called from Start, the Return tab and the OpenClose
    /// toggle, and needs the animator and both movement components already set.
    /// </summary>
    public void CloseMenu()
    {
        isOpen = false;
        animator.SetBool("Open", isOpen);

        foreach (GameObject child in childrenToHide)
        {
            // These objects are shown only while the menu is open.
            child.SetActive(false);
        }

        playerMovement.OnEnable();
        shipMovement.OnEnable();

        // Locking the cursor hands the mouse back to gameplay; opening the menu unlocks it.
        Cursor.lockState = CursorLockMode.Locked;
    }
}

/// <summary>
/// Base for every option; subclasses set name, info and the Select delegate in their constructors.
/// </summary>
public class SettingsOption
{
    /// <summary>
    /// Focuses the option's linked UI control and returns true; Update invokes it during keyboard
    /// navigation.
    /// </summary>
    public System.Func<bool> Select;

    public string name = "No name set. If you see this lemme know!";
    public string info = "No info given. If you see this lemme know!";
}

public class SettingsSlider : SettingsOption
{
    public System.Func<float, bool> onChange;
    public System.Func<float> onStart;

    public Slider connectedSlider;

    /// <summary>
    /// Forwards the slider's current value to onChange; the bool result is ignored.
    /// </summary>
    public void OnSliderChange(Slider slider)
    {
        onChange.DynamicInvoke(slider.value);
    }

    public SettingsSlider(string name, string info, System.Func<float, bool> onChange, System.Func<float> onStart)
    {
        this.name = name;
        this.info = info;
        this.onChange = onChange;
        this.onStart = onStart;

        // The delegate reads connectedSlider when invoked, not when built, so the field must be
        // assigned before Select runs.
        Select = delegate
        {
            connectedSlider.Select();
            return true;
        };
    }
}

public class SettingsChoice : SettingsOption
{
    /// <summary>
    /// Display labels; a label's index is the int passed to onChange and returned by onStart.
    /// </summary>
    public List<string> choices;
    public System.Func<int> onStart;
    public System.Func<int, bool> onChange;

    public TMP_Dropdown connectedDropdown;

    public SettingsChoice(string name, string info, List<string> choices, System.Func<int, bool> onChange, System.Func<int> onStart)
    {
        this.choices = choices;
        this.name = name;
        this.info = info;
        this.onStart = onStart;
        this.onChange = onChange;

        Select = delegate
        {
            connectedDropdown.Select();
            return true;
        };
    }
}

public class SettingsButton : SettingsOption
{
    public string text;
    /// <summary>
    /// Runs the button's action; unlike the other options, there is no stored value to load on
    /// start.
    /// </summary>
    public System.Func<bool> function;

    public Button connectedButton;

    public SettingsButton(string text, string info, System.Func<bool> function)
    {
        this.text = text;
        // The name mirrors the label text, so anything that shows name shows the button label.
        this.name = text;
        this.info = info;
        this.function = function;

        Select = delegate
        {
            connectedButton.Select();
            return true;
        };
    }
}

public class SettingsToggle : SettingsOption
{
    public System.Func<bool, bool> onChange;
    public System.Func<bool> onStart;

    public Toggle connectedToggle;

    public SettingsToggle(string name, string info, System.Func<bool, bool> onChange, System.Func<bool> onStart)
    {
        this.name = name;
        this.info = info;
        this.onChange = onChange;
        this.onStart = onStart;

        Select = delegate
        {
            connectedToggle.Select();
            return true;
        };
    }
}

public class SettingsTextInput : SettingsOption
{
    public System.Func<string, bool> onChange;
    public System.Func<string> onStart;

    public TMP_InputField connectedField;

    /// <summary>
    /// The text field option; onStart supplies the initial string and onChange receives each new
    /// one.
    /// </summary>
    public SettingsTextInput(string name, string info, System.Func<string, bool> onChange, System.Func<string> onStart)
    {
        this.name = name;
        this.info = info;
        this.onChange = onChange;
        this.onStart = onStart;

        Select = delegate
        {
            connectedField.Select();
            return true;
        };
    }
}

/// <summary>
/// A named group of options; SettingsMain navigates within one section at a time.
/// </summary>
public class SettingsSection
{
    public List<SettingsOption> options;
    public string name = "Nada";

    public SettingsSection(string name, List<SettingsOption> options)
    {
        this.name = name;
        this.options = options;
    }
}

/// <summary>
/// Contents of a menu tab: the sections reached with the Sections action, plus footer buttons.
/// </summary>
public class SettingsMenu
{
    public List<SettingsSection> sections;
    public List<SettingsButton> footer;
    public string name = "Settings menu";

    public SettingsMenu(string name, List<SettingsSection> sections, List<SettingsButton> footer)
    {
        this.name = name;
        this.sections = sections;
        this.footer = footer;
    }
}

/// <summary>
/// Base for top-level tab entries; SettingsMain.Start fills in linkedTabClass.
/// </summary>
[System.Serializable]
public class SettingsTabButton
{
    public SettingsTab linkedTabClass;
    public string name = "Nada";
}

/// <summary>
/// A tab that runs function when clicked instead of opening a menu.
/// </summary>
public class SettingsTabButtonAction : SettingsTabButton
{
    public System.Func<bool> function;

    public SettingsTabButtonAction(string name, System.Func<bool> function)
    {
        this.name = name;
        this.function = function;
    }
}

/// <summary>
/// A tab that opens menu through MenuManager.LoadMenu when clicked and allows option navigation.
/// </summary>
public class SettingsTabButtonMenu : SettingsTabButton
{
    public SettingsMenu menu;

    public SettingsTabButtonMenu(string name, SettingsMenu menu)
    {
        this.name = name;
        this.menu = menu;
    }
}
