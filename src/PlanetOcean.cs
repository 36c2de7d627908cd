/*
 * Holds one planet's ocean settings; AtmosphereRenderer and OceanRenderer copy these values every
 * frame to the shader properties of matching names.
 */
using UnityEngine;

public class PlanetOcean : MonoBehaviour
{
    /// <summary>
    /// When false, neither renderer that draws oceans builds an ocean material for this planet.
    /// </summary>
    public bool drawOcean = true;
    public float radius = 10;
    public Color shallowCol;
    public Color deepCol;
    public float colDepthFactor = 1;
    public float foamGradientMultiplier = 1.86f;
    public float foamSinMultiplier = 1;
    public float alphaFresnelPow = 1;
    public float edgeFade = 1;
    public float darknessInfluence = 1;
    public float darknessEnvelopment = 0.2f;
    public Texture2D foamNoise;

    public float testFloatValue;

    public Texture2D noise1;
    public float noiseScale1;
    public float noiseOffset1;
    public float noiseSpeed1;

    public Texture2D noise2;
    public float noiseScale2;
    public float noiseOffset2;
    public float noiseSpeed2;

    public float rippleFade;
    public float rippleMultiplier;

    public Texture2D noise3;
    public float noiseScale3;
    public float noiseOffset3;
    public float noiseSpeed3;
}
