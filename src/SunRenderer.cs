/*
 * Draws a single full-screen sun effect after opaque geometry, in edit mode and the Scene view as
 * well. Each frame it needs a light tagged MainLight and builds one new material from the
 * serialized radius, testVar and colour plus the light's direction. It blits source through that
 * material into destination via RenderMaterials and then destroys the material.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
[ImageEffectAllowedInSceneView]
public class SunRenderer : MonoBehaviour
{
    [SerializeField] private Shader shader;
    [SerializeField] private float testVar = 1;

    [SerializeField] private float radius;
    [SerializeField] private Color color;

    [SerializeField] private bool randomizeOnAwake;

    /// <summary>
    /// When randomizeOnAwake is set, this replaces the inspector colour and radius once. The colour
    /// gets any hue, saturation from 0 to 0.8 and full value, and the radius falls between 1200 and
    /// 1700.
    /// </summary>
    private void Awake()
    {
        if(randomizeOnAwake == true)
        {
            color = Random.ColorHSV(0.0f, 1.0f, 0.0f, 0.8f, 1.0f, 1.0f);
            radius = Random.Range(1200f, 1700f);
        }
    }

    [ImageEffectOpaque]
    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        List<Material> materials = new List<Material>();
        Camera.main.depthTextureMode = DepthTextureMode.Depth;

        GameObject mainLight = GameObject.FindGameObjectWithTag("MainLight");
        if (mainLight == null)
        {
            Debug.LogWarning("Main light not found. Give the primary light source in the scene the tag 'MainLight'");
            return;
        }

        Material planetMat = new Material(shader);

        planetMat.SetFloat("radius", radius);
        planetMat.SetFloat("testVar", testVar);
        planetMat.SetColor("_Color", color);
        // A unit vector opposite the light's forward axis; the light's position is not used.
        planetMat.SetVector("dirVector", mainLight.transform.rotation * -Vector3.forward);
        materials.Add(planetMat);

        RenderMaterials(source, destination, materials);
        DestroyImmediate(planetMat);
    }

    public static RenderTexture TemporaryRenderTexture(RenderTexture template)
    {
        return RenderTexture.GetTemporary(template.descriptor);
    }

    /// <summary>
    /// With the single material OnRenderImage passes, the only blit goes from source straight to
    /// destination. No temporary texture is taken, and the final copy is skipped because result
    /// already equals destination.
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
                    if (i == materials.Count - 1)
                    {
                        result = destination;
                    }
                    else
                    {
                        result = TemporaryRenderTexture(destination);
                        temporaryTextures.Add(result);
                    }

                    Graphics.Blit(resolution, result, material);
                    resolution = result;
                }
            }
        }

        if (result != destination)
        {
            Graphics.Blit(resolution, destination, new Material(Shader.Find("Unlit/Texture")));
        }

        for (int i = 0; i < temporaryTextures.Count; i++)
        {
            RenderTexture.ReleaseTemporary(temporaryTextures[i]);
        }
    }
}
