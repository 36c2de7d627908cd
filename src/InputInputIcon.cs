/*
 * Serializable record that pairs one Inputs value with three InputIcon entries, one per device
 * family (keyboard and two gamepad kinds), filled by constructor or Inspector.
 */
using UnityEngine;

[System.Serializable]
public struct InputInputIcon
{
    public Inputs input;
    public InputIcon keyboardInputIcon;
    public InputIcon xboxInputIcon;
    public InputIcon playstationInputIcon;

    public InputInputIcon(Inputs input, InputIcon keyboardInputIcon, InputIcon xboxInputIcon, InputIcon playstationInputIcon)
    {
        this.input = input;
        this.keyboardInputIcon = keyboardInputIcon;
        this.xboxInputIcon = xboxInputIcon;
        this.playstationInputIcon = playstationInputIcon;
    }
}
