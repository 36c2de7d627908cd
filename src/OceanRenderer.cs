/*
 * Draws only the ocean pass for tagged planets, as a chain of full-screen image effects after
 * opaque geometry, in edit mode and the Scene view as well. Each frame OnRenderImage needs a light
 * tagged MainLight and sorts the objects tagged Planet from farthest to nearest from this object.
 * It fills one new material per planet whose PlanetOcean allows it, lets RenderMaterials blit
 * source through them into destination, and then destroys the materials.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

[ExecuteInEditMode]
[ImageEffectAllowedInSceneView]
public class OceanRenderer : MonoBehaviour
{
    [SerializeField] private Shader oceanShader;

    [ImageEffectOpaque]
    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        List<Material> materials = new List<Material>();
        // Scene depth is requested on Camera.main, which need not be the camera this effect runs
        // on.
        Camera.main.depthTextureMode = DepthTextureMode.Depth;

        GameObject mainLight = GameObject.FindGameObjectWithTag("MainLight");
        // With no MainLight the method returns before any material is built or any blit is made.
        if (mainLight == null)
        {
            Debug.LogWarning("Main light not found. Give the primary light source in the scene the tag 'MainLight'");
            return;
        }

        List<GameObject> planets = GameObject.FindGameObjectsWithTag("Planet").ToList();
        // Bubble sort by distance from this object, swapping a pair when the earlier one is
        // nearer, so the farthest planet comes first and nearer oceans are blitted over farther
        // ones. For example, distances 3, 8, 6 become 8, 3, 6, then 8, 6, 3, and a third pass
        // finds no swaps.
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

                // The loop ends after 101 passes that made swaps, even if the order is not yet
                // settled.
                iterations++;
            } while (iterations <= 100);
        }

        foreach (GameObject planet in planets)
        {
            // A planet without a PlanetOcean is passed over with no message.
            PlanetOcean oceanSettings = planet.GetComponent<PlanetOcean>();

            if (oceanSettings != null)
            {
                // Only planets with drawOcean set add a material to the chain.
                if (oceanSettings.drawOcean)
                {
                    Material planetMat = new Material(oceanShader);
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
                    // A unit vector opposite the light's forward axis, taken from rotation only,
                    // so the light's position plays no part; sunDir gets the same value.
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

                    materials.Add(planetMat);
                }
            }
        }

        RenderMaterials(source, destination, materials);
        // The materials live for this frame only; destroying them after the blits keeps new ones
        // from piling up every frame.
        materials.ForEach(DestroyImmediate);
    }

    /// <summary>
    /// Takes a texture with the template's descriptor from Unity's temporary pool; each must be
    /// returned with ReleaseTemporary.
    /// </summary>
    public static RenderTexture TemporaryRenderTexture(RenderTexture template)
    {
        return RenderTexture.GetTemporary(template.descriptor);
    }

    /// <summary>
    /// Chains the non-null materials: the first reads source, each later one reads the previous
    /// output, and the last writes destination. Two materials give source to temp, then temp to
    /// destination, with the temp released at the end.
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
                    // Only the last index targets destination directly; a null last entry leaves
                    // the chain ending in a temporary.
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

        // Covers an empty list or a null last material: an unlit blit copies the latest image into
        // destination.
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
}
