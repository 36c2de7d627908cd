/// <summary>
/// Sphere settings; MeshGenerator builds its sphere mesh from radius.
/// </summary>
public class SphereDensity : DensityGenerator
{
    public float radius = 1;
    public float noiseScale = 1;
}
