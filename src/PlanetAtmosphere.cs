/*
 * Holds one planet's atmosphere settings, read each frame by AtmosphereRenderer to fill its
 * atmosphere material; a false drawAtmosphere leaves that planet's atmosphere pass out.
 */
using UnityEngine;

public class PlanetAtmosphere : MonoBehaviour
{
    public enum LightType { DirectionalLight, LightSource }
    public LightType lightType;

    public float atmosphereRadius = 2050.0f;
    public float inverseRadius = 2020.0f;
    public float densityFalloff = 1.0f;
    public Vector3 wavelengths = new Vector3(700f, 538f, 440f);
    public float scatteringStrength = 1f;
    public float sunDistTest = 1f;

    public bool drawAtmosphere = true;
}
