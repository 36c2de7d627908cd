/*
 * Checks that a gamepad press switches the decided input and inventory icons to the gamepad's, a
 * keyboard press switches the icons back, and a later mouse press sets no icons.
 */
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

public class InputTests : EngineTest
{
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
        // Emptied first, so the empty check below shows that the mouse press set no icons.
        InputIcons.current.Clear();
        Press("<Mouse>/leftButton");
        Assert.EndsWith("Decided input: Mouse | ID2", debug.text);
        Assert.Empty(InputIcons.current);
    }
}
