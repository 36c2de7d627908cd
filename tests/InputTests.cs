using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

public class InputTests : EngineTest
{
    static Controls EnabledControls()
    {
        var controls = new Controls();
        controls.Enable();
        return controls;
    }

    [Fact]
    public void GamepadChangesDecidedInputAndIconsButMouseAfterKeyboardDoesNot()
    {
        LoadScene("TestScene");
        TMP_Text debug = GameObject.Find("Debug Text").GetComponent<TMP_Text>();

        Press("<Gamepad>/buttonSouth");
        Assert.EndsWith("Decided input: Xbox Controller | ID3", debug.text);
        Assert.Equal("Y", InputIcons.current[Inputs.Inventory].name);

        Press("<Keyboard>/w");
        Assert.Equal("Tab", InputIcons.current[Inputs.Inventory].name);
        InputIcons.current.Clear();
        Press("<Mouse>/leftButton");
        Assert.EndsWith("Decided input: Mouse | ID2", debug.text);
        Assert.Empty(InputIcons.current);
    }

    [Fact]
    public void ButtonIsTriggeredOnThePressFrameOnly()
    {
        Controls controls = EnabledControls();
        bool Triggered(int frames)
        {
            if (frames > 0) InputSystem.Hold("<Keyboard>/tab", frames);
            Engine.Step();
            return controls.Menu.Inventory.triggered;
        }
        Assert.Equal(new[] { true, false, false, false }, new[] { Triggered(3), Triggered(0), Triggered(0), Triggered(0) });
        // Pressed again on the next frame, as two commands in a row: a new press each time.
        Assert.Equal(new[] { true, true }, new[] { Triggered(1), Triggered(1) });
    }

    [Fact]
    public void MoveCompositeReadsWAndDAsAUnitDiagonal()
    {
        Controls controls = EnabledControls();
        InputSystem.Hold("<Keyboard>/w", 1);
        InputSystem.Hold("<Keyboard>/d", 1);
        Engine.Step();
        Vector2 move = controls.Ground.Move.ReadValue<Vector2>();
        Assert.Equal(Mathf.Sqrt(0.5f), move.x, 4);
        Assert.Equal(Mathf.Sqrt(0.5f), move.y, 4);
    }

    [Fact]
    public void HotkeyDigitDecodesToItsNumber()
    {
        Controls controls = EnabledControls();
        Press("<Keyboard>/3");
        Assert.True(controls.Menu.Hotkeys.triggered);
        // PlayerInfo's decoding of the Hotkeys value.
        Assert.Equal(3, Mathf.FloorToInt(Mathf.Log(Mathf.Floor(controls.Menu.Hotkeys.ReadValue<float>()), 2f) + 1f));
    }
}
