// TestScene's pause menu: "MenuBG" with SettingsMain and its tab prefab, the MenuManager with its
// option prefabs and scrollbars, and the post-processing volume "PPV".
using TMPro;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;

public static partial class Scenes
{
    static void BuildMenu()
    {
        GameObject ppv = Make("PPV", null, typeof(PostProcessVolume));
        ppv.tag = "PPV";
        var profile = new PostProcessProfile();
        profile.AddSettings<ScreenSpaceReflections>();
        profile.AddSettings<AmbientOcclusion>();
        profile.AddSettings<Bloom>();
        profile.AddSettings<PostProcessOutline>();
        ppv.GetComponent<PostProcessVolume>().profile = profile;

        GameObject managerObject = Make("MenuManager", null, typeof(RectTransform), typeof(MenuManager));
        managerObject.tag = "MenuManager";
        MenuManager manager = managerObject.GetComponent<MenuManager>();
        manager.SettingsContainer = Make("Settings Container", managerObject.transform, typeof(RectTransform)).transform;
        manager.SectionTabs = Make("Section Tabs", managerObject.transform, typeof(RectTransform)).transform;
        manager.ContainerScrollbar = Make("Options Scrollbar", managerObject.transform, typeof(RectTransform), typeof(Slider)).GetComponent<Slider>();
        manager.ContainerScrollbar.onValueChanged.AddListener(v => manager.ScrollbarUpdate(manager.ContainerScrollbar));
        manager.SliderTabScrollbar = Make("Sections Scrollbar", managerObject.transform, typeof(RectTransform), typeof(Slider)).GetComponent<Slider>();
        manager.SliderTabScrollbar.onValueChanged.AddListener(v => manager.ScrollbarUpdateSections());
        // Their own labels, so that they are not named after the options beside them.
        Label("Label", manager.ContainerScrollbar.transform, "Options Scrollbar");
        Label("Label", manager.SliderTabScrollbar.transform, "Sections Scrollbar");
        manager.SliderOption = Option("Slider Option", typeof(Slider));
        manager.DropdownOption = Option("Dropdown Option", typeof(TMP_Dropdown));
        manager.ButtonOption = Option("Button Option", typeof(Button));
        manager.ToggleOption = Option("Toggle Option", typeof(Toggle));
        manager.TextOption = Option("Text Option", typeof(TMP_InputField));
        manager.SectionTab = Make("Section Tab", prefabs, typeof(RectTransform), typeof(Image), typeof(Button));
        Make("Text", manager.SectionTab.transform, typeof(RectTransform), typeof(Text));

        GameObject menuObject = Make("MenuBG", null, typeof(RectTransform), typeof(Animator), typeof(SettingsMain));
        menuObject.tag = "MenuMain";
        SettingsMain menu = menuObject.GetComponent<SettingsMain>();
        menu.settingsTab = Make("Settings Tab", prefabs, typeof(RectTransform), typeof(Image), typeof(Button), typeof(Animator), typeof(SettingsTab));
        Label("Text", menu.settingsTab.transform);
        menu.settingsTabParent = Make("Tabs", menuObject.transform, typeof(RectTransform)).transform;
        menu.mm = manager;
        menu.childrenToHide.Add(menu.settingsTabParent.gameObject);
        menu.childrenToHide.Add(managerObject);
        Field(menu, "player", player);
        Field(menu, "playerInfo", player.GetComponent<PlayerInfo>());
        Field(menu, "playerMovement", player.GetComponent<Movement>());
    }

    /// <summary>An option prefab: its control and a label beside it.</summary>
    static GameObject Option(string name, System.Type control)
    {
        GameObject option = Make(name, prefabs, typeof(RectTransform));
        GameObject made = Make("Control", option.transform, typeof(RectTransform), control);
        // A toggle made in the editor starts on.
        if (control == typeof(Toggle)) made.GetComponent<Toggle>().isOn = true;
        // An input field shows its value in a text of its own.
        if (control == typeof(TMP_InputField)) made.GetComponent<TMP_InputField>().textComponent = Label("Text", made.transform);
        Label("Label", option.transform);
        return option;
    }
}
