using UnityEngine;

/// <summary>
/// Maps a ground material to a footstep sound; sound indexes Movement.sounds.
/// </summary>
[System.Serializable]
public class MaterialSound
{
    public enum Sound { Default, Universal, Metal, Grate }

    public Material material;
    public Sound sound;
}
