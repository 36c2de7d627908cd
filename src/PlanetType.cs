/// <summary>
/// The kinds of planet, from Habitable through Radioactive to Dead.
/// </summary>
public enum PlanetType
{
    Habitable,
    Temperate,
    Desert,
    Heatwave,
    Winter,
    Freezing,
    Toxic,
    Radioactive,
    Dead,
}
