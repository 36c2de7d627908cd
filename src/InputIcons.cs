using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// Picks, for each input, the icon of the device in use: keyboard and mouse, an Xbox or a
/// PlayStation controller. CurrentControl calls UpdateInputs when the device changes. The HUD
/// shows the icons in a text named "Input Icons" when the scene has one.
/// </summary>
public static class InputIcons
{
    public static InputInputIcon[] inputs =
    {
        new InputInputIcon(Inputs.Inventory, new InputIcon("Tab"), new InputIcon("Y"), new InputIcon("Triangle")),
        new InputInputIcon(Inputs.Menu, new InputIcon("Esc"), new InputIcon("Menu"), new InputIcon("Options")),
        new InputInputIcon(Inputs.Jump, new InputIcon("Space"), new InputIcon("A"), new InputIcon("Cross")),
        new InputInputIcon(Inputs.Flashlight, new InputIcon("F"), new InputIcon("D-Pad Up"), new InputIcon("D-Pad Up")),
        new InputInputIcon(Inputs.Use, new InputIcon("Left Click"), new InputIcon("RT"), new InputIcon("R2")),
    };

    // The icon shown now for each input; keyboard icons until a controller is used.
    public static Dictionary<Inputs, InputIcon> current = new Dictionary<Inputs, InputIcon>();

    static InputIcons()
    {
        foreach (InputInputIcon i in inputs)
        {
            current[i.input] = i.keyboardInputIcon;
        }
    }

    public static void UpdateInputs()
    {
        InputDevice device = CurrentControl.current;
        string name = device.displayName;
        bool playstation = name.Contains("PlayStation") || name.Contains("DualShock") || name.Contains("DualSense");

        foreach (InputInputIcon i in inputs)
        {
            current[i.input] = !(device is Gamepad) ? i.keyboardInputIcon : playstation ? i.playstationInputIcon : i.xboxInputIcon;
        }

        GameObject hud = GameObject.Find("Input Icons");
        if (hud != null)
        {
            hud.GetComponent<TMP_Text>().text = string.Join(" | ", inputs.Select(i => i.input + " " + current[i.input].name));
        }
    }
}
