/*
 * Draws planet atmospheres and oceans as a chain of full-screen image effects after opaque
 * geometry, in edit mode and the Scene view as well. Each frame OnRenderImage finds the light
 * tagged MainLight and the objects tagged Planet, and orders the planets from farthest to nearest.
 * It then builds one new material per enabled pass: ProcessAtmosphere fills it from
 * PlanetAtmosphere and ProcessOcean fills it from PlanetOcean. RenderMaterials blits source
 * through the materials in list order into destination, and the renderAtmosphere and renderOcean
 * switches gate the passes for every planet.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

[ExecuteInEditMode]
[ImageEffectAllowedInSceneView]
public class AtmosphereRenderer : MonoBehaviour
{
    Material mat;
    public Shader atmosShader;
    [SerializeField] private Shader oceanShader;

    /// <summary>
    /// These sample counts are shared by all planets and passed unchanged each frame as
    /// numInScatteringPoints and numOpticalDepthPoints to every atmosphere material.
    /// </summary>
    public int scatterPoints = 10;
    public int depthPoints = 10;

    public bool renderAtmosphere = true;
    public bool renderOcean = true;
    /// <summary>
    /// Copies the PlanetOcean values to the shader properties of matching names, then adds the
    /// planet's world position and the light direction. The material passed in is only modified,
    /// never replaced.
    /// </summary>
    void ProcessOcean(PlanetOcean oceanSettings, ref Material planetMat, GameObject planet, GameObject mainLight)
    {
        planetMat.SetFloat("radius", oceanSettings.radius);
        planetMat.SetColor("shallowCol", oceanSettings.shallowCol);
        planetMat.SetColor("deepCol", oceanSettings.deepCol);
        planetMat.SetFloat("colDepthFactor", oceanSettings.colDepthFactor);
        planetMat.SetFloat("foamGradientMultiplier", oceanSettings.foamGradientMultiplier);
        planetMat.SetFloat("foamSinMultiplier", oceanSettings.foamSinMultiplier);
        planetMat.SetFloat("alphaFresnelPow", oceanSettings.alphaFresnelPow);
        planetMat.SetFloat("edgeFade", oceanSettings.edgeFade);
        planetMat.SetFloat("darknessInfluence", oceanSettings.darknessInfluence);
        planetMat.SetFloat("darknessEnvelopment", oceanSettings.darknessEnvelopment);

        planetMat.SetTexture("foamNoiseTex", oceanSettings.foamNoise);

        planetMat.SetVector("planetCentre", planet.transform.position);
        planetMat.SetVector("dirToSun", mainLight.transform.rotation * -Vector3.forward);

        planetMat.SetVector("sunDir", mainLight.transform.rotation * -Vector3.forward);

        planetMat.SetFloat("testFloatValue", oceanSettings.testFloatValue);
        planetMat.SetTexture("_Noise1", oceanSettings.noise1);
        planetMat.SetFloat("_NoiseScale1", oceanSettings.noiseScale1);
        planetMat.SetFloat("_NoiseOffset1", oceanSettings.noiseOffset1);
        planetMat.SetFloat("_NoiseSpeed1", oceanSettings.noiseSpeed1);

        planetMat.SetTexture("_Noise2", oceanSettings.noise2);
        planetMat.SetFloat("_NoiseScale2", oceanSettings.noiseScale2);
        planetMat.SetFloat("_NoiseOffset2", oceanSettings.noiseOffset2);
        planetMat.SetFloat("_NoiseSpeed2", oceanSettings.noiseSpeed2);

        planetMat.SetFloat("_RippleFade", oceanSettings.rippleFade);
        planetMat.SetFloat("_RippleMultiplier", oceanSettings.rippleMultiplier);

        planetMat.SetTexture("_Noise3", oceanSettings.noise3);
        planetMat.SetFloat("_NoiseScale3", oceanSettings.noiseScale3);
        planetMat.SetFloat("_NoiseOffset3", oceanSettings.noiseOffset3);
        planetMat.SetFloat("_NoiseSpeed3", oceanSettings.noiseSpeed3);
    }
    void ProcessAtmosphere(PlanetAtmosphere atmosSettings, ref Material planetMat, GameObject planet, GameObject mainLight)
    {
        // Scattering falls with the fourth power of wavelength relative to 400. With the default
        // wavelengths (700, 538, 440) and a strength of 1, the coefficients are about (0.107,
        // 0.306, 0.683), so blue scatters most. A zero wavelength gives an infinite coefficient.
        float scatterR = Mathf.Pow(400.0f / atmosSettings.wavelengths.x, 4f) * atmosSettings.scatteringStrength;
        float scatterG = Mathf.Pow(400.0f / atmosSettings.wavelengths.y, 4f) * atmosSettings.scatteringStrength;
        float scatterB = Mathf.Pow(400.0f / atmosSettings.wavelengths.z, 4f) * atmosSettings.scatteringStrength;
        Vector3 scatterCoeff = new Vector3(scatterR, scatterG, scatterB);
        planetMat.SetVector("scatteringCoefficients", scatterCoeff);

        planetMat.SetFloat("atmosphereRadius", atmosSettings.atmosphereRadius);
        planetMat.SetFloat("planetRadius", atmosSettings.inverseRadius);
        planetMat.SetFloat("densityFalloff", atmosSettings.densityFalloff);
        planetMat.SetInt("numInScatteringPoints", scatterPoints);
        planetMat.SetInt("numOpticalDepthPoints", depthPoints);
        planetMat.SetVector("planetCentre", planet.transform.position);

        // For a directional light the direction comes only from the light's rotation and is scaled
        // to length sunDistTest. Otherwise it is the unit vector from the planet centre to the
        // light's position.
        if (atmosSettings.lightType == PlanetAtmosphere.LightType.DirectionalLight)
        {
            planetMat.SetVector("dirToSun", mainLight.transform.rotation * -Vector3.forward * atmosSettings.sunDistTest);
        }
        else
        {
            planetMat.SetVector("dirToSun", (mainLight.transform.position - planet.transform.position).normalized);
        }
    }
    [ImageEffectOpaque]
    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        List<Material> materials = new List<Material>();
        // Requests a depth texture so the passes can read scene depth; this sets it on
        // Camera.main, which need not be the camera running this effect.
        Camera.main.depthTextureMode = DepthTextureMode.Depth;

        GameObject mainLight = GameObject.FindGameObjectWithTag("MainLight");
        // Without a light tagged MainLight the method returns before any material is built or any
        // blit is made.
        if (mainLight == null)
        {
            Debug.LogWarning("Main light not found. Give the primary light source in the scene the tag 'MainLight'");
            return;
        }

        List<GameObject> planets = GameObject.FindGameObjectsWithTag("Planet").ToList();
        // Bubble sort by distance from this object. A pair is swapped when the earlier one is
        // nearer, so the list ends farthest first and nearer planets are blitted over farther
        // ones. For example, distances 5, 9, 2 become 9, 5, 2 after one pass, and a second pass
        // finds no swaps and breaks.
        if (planets.Count > 1)
        {
            int iterations = 0;
            do
            {
                bool swapsOccured = false;
                for (int i = 1; i < planets.Count; i++)
                {
                    float distBottom = Vector3.Distance(transform.position, planets[i - 1].transform.position);
                    float distTop = Vector3.Distance(transform.position, planets[i].transform.position);

                    if (distBottom < distTop)
                    {
                        swapsOccured = true;
                        planets.Reverse(i - 1, 2);
                    }
                }

                if (!swapsOccured)
                    break;

                // The loop stops after 101 passes that made swaps, whether or not the order has
                // settled.
                iterations++;
            } while (iterations <= 100);
        }

        foreach (GameObject planet in planets)
        {
            PlanetAtmosphere atmosSettings = planet.GetComponent<PlanetAtmosphere>();
            PlanetOcean oceanSettings = planet.GetComponent<PlanetOcean>();

            // Each pass gets a new material every frame, destroyed once the chain has run. Per
            // planet, the atmosphere pass is listed before the ocean pass, so the ocean is blended
            // over its own atmosphere.
            Material planetMat;
            if (atmosSettings != null && atmosSettings.drawAtmosphere && renderAtmosphere == true)
            {
                planetMat = new Material(atmosShader);
                ProcessAtmosphere(atmosSettings, ref planetMat, planet, mainLight);
                materials.Add(planetMat);
            }

            if (oceanSettings != null && oceanSettings.drawOcean && renderOcean == true)
            {
                planetMat = new Material(oceanShader);
                ProcessOcean(oceanSettings, ref planetMat, planet, mainLight);
                materials.Add(planetMat);
            }
        }

        RenderMaterials(source, destination, materials);
        materials.ForEach(DestroyImmediate);
    }

    /// <summary>
    /// Borrows a texture with the template's descriptor from Unity's temporary pool; each one must
    /// be handed back with ReleaseTemporary.
    /// </summary>
    public static RenderTexture TemporaryRenderTexture(RenderTexture template)
    {
        return RenderTexture.GetTemporary(template.descriptor);
    }

    /// <summary>
    /// Runs source through each non-null material in order: the first reads source, each later one
    /// reads the previous output, and the last writes destination. For three materials the path is
    /// source to temp A, A to temp B, B to destination, and then A and B are released.
    /// </summary>
    public static void RenderMaterials(RenderTexture source, RenderTexture destination, List<Material> materials)
    {
        List<RenderTexture> temporaryTextures = new List<RenderTexture>();
        RenderTexture resolution = source;
        RenderTexture result = null;

        if (materials != null)
        {
            for (int i = 0; i < materials.Count; i++)
            {
                Material material = materials[i];
                if (material != null)
                {
                    // Only the last index writes straight to destination. If that entry is null,
                    // the chain ends in a temporary and the copy below finishes it.
                    if (i == materials.Count - 1)
                    {
                        result = destination;
                    }
                    else
                    {
                        // Intermediate targets take the destination's descriptor, or the source's
                        // when the destination is the screen (null). They are released only after
                        // every blit has read them.
                        result = TemporaryRenderTexture(destination != null ? destination : source);
                        temporaryTextures.Add(result);
                    }

                    Graphics.Blit(resolution, result, material);
                    resolution = result;
                }
            }
        }

        // This is reached when nothing was blitted into destination, as with an empty list or a
        // null last material. An unlit texture blit copies the latest image there.
        if (resolution != destination)
        {
            Material copy = new Material(Shader.Find("Unlit/Texture"));
            Graphics.Blit(resolution, destination, copy);
            DestroyImmediate(copy);
        }

        for (int i = 0; i < temporaryTextures.Count; i++)
        {
            RenderTexture.ReleaseTemporary(temporaryTextures[i]);
        }
    }

    public static void Swap<T>(System.Collections.Generic.IList<T> list, int indexA, int indexB)
    {
        T tmp = list[indexA];
        list[indexA] = list[indexB];
        list[indexB] = tmp;
    }
}
