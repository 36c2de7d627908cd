using System.Linq;
using System.Reflection;
using PreparingForBattle.Core;
using UnityEngine;
using Xunit;

public class RenderTests : EngineTest
{
    static T Add<T>(string name, string tag, Vector3 pos) where T : Component
    {
        var g = new GameObject(name) { tag = tag };
        g.transform.position = pos;
        return g.AddComponent<T>();
    }

    static void Set(object o, string field, object value) =>
        o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(o, value);

    // A main camera with AtmosphereRenderer, a light tagged MainLight, and planets at distances 100 and 300.
    static AtmosphereRenderer BuildScene(bool light = true)
    {
        var cam = Add<Camera>("Main Camera", "MainCamera", Vector3.zero);
        var ar = cam.gameObject.AddComponent<AtmosphereRenderer>();
        ar.atmosShader = Shader.Find("Atmosphere");
        Set(ar, "oceanShader", Shader.Find("Ocean"));
        if (light) Add<Light>("Sun", "MainLight", Vector3.zero);
        foreach (float z in new[] { 100f, 300f })
        {
            Add<PlanetAtmosphere>("Planet " + z, "Planet", new Vector3(0, 0, z)).gameObject.AddComponent<PlanetOcean>().radius = z;
        }
        return ar;
    }

    static string[] Passes() => Camera.lastRendered.passes.Select(m => m.shader.name).ToArray();

    [Fact]
    public void AtmosphereRendererChainsPassesFarthestFirst()
    {
        BuildScene();
        int live = RenderTexture.liveTemporaries;
        Engine.Run(0.1f);
        Assert.Equal(new[] { "Atmosphere", "Ocean", "Atmosphere", "Ocean" }, Passes());
        var passes = Camera.lastRendered.passes;
        Assert.Equal(300f, passes[0].GetVector("planetCentre").z);
        Assert.Equal(300f, passes[1].GetFloat("radius"));
        Assert.Equal(100f, passes[3].GetFloat("radius"));
        Vector4 k = passes[0].GetVector("scatteringCoefficients");
        Assert.Equal(new[] { 0.107f, 0.306f, 0.683f }, new[] { k.x, k.y, k.z }.Select(v => (float)System.Math.Round(v, 3)));
        Assert.Equal(2020f, passes[0].GetFloat("planetRadius"));
        Assert.Equal(10, passes[0].GetInt("numInScatteringPoints"));
        Assert.Equal(live, RenderTexture.liveTemporaries);
    }

    [Fact]
    public void MakeIconHandsThreeBrightenedIcons()
    {
        WindowIconTools.icons.Clear();
        var cam = Add<Camera>("Main Camera", "MainCamera", new Vector3(0, 0, -10));
        Set(cam.gameObject.AddComponent<MainMenuMain>(), "cameraPos", new Vector3(0, 5, 0));
        Engine.Run(0.25f);
        Assert.Empty(WindowIconTools.icons);
        Engine.Run(0.1f);
        Assert.Equal(new[] { "Small", "Big", "Overlay" }, WindowIconTools.icons.Select(i => i.kind));
        Texture2D icon = WindowIconTools.icons[0].texture;
        Assert.Equal((720, 720), (icon.width, icon.height));
        Assert.Equal(new Color(0.1f, 0.1f, 0.1f, -0.1f), icon.GetPixels()[720 * 360]);
        Assert.Equal(new Vector3(0, 0, -10), cam.transform.position);
        Assert.Equal(CameraClearFlags.Skybox, cam.clearFlags);
    }

    [Fact]
    public void PlanetWithoutAtmosphereAddsOnlyItsOcean()
    {
        BuildScene();
        GameObject.Find("Planet 300").GetComponent<PlanetAtmosphere>().drawAtmosphere = false;
        Engine.Step();
        Assert.Equal(new[] { "Ocean", "Atmosphere", "Ocean" }, Passes());
    }

    [Fact]
    public void WithoutMainLightWarnsAndAddsNoPass()
    {
        BuildScene(light: false);
        string warning = null;
        Application.LogCallback log = (text, trace, type) => { if (type == LogType.Warning) warning = text; };
        Application.logMessageReceived += log;
        Engine.Step();
        Application.logMessageReceived -= log;
        Assert.Contains("Main light not found", warning);
        Assert.Empty(Camera.lastRendered.passes);
    }

    [Fact]
    public void EmptyChainCopiesSourceToDestination()
    {
        BuildScene().renderOcean = false;
        foreach (var p in GameObject.FindGameObjectsWithTag("Planet")) p.GetComponent<PlanetAtmosphere>().drawAtmosphere = false;
        Engine.Step();
        Assert.Equal(new[] { "Unlit/Texture" }, Passes());
    }
}
