/// <summary>
/// The keys of the settings kept in config.dat, one for each Config field.
/// </summary>
public enum CS
{
    FOV,
    SSR,
    AO,
    Bloom,
    Outline,
    AtmosphereQuality,
    RenderDistance,
    GrassDensity,
    MouseSensitivity,
}
