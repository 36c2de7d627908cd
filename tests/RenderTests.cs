/*
 * Loads the game, steps frames and reads the image-effect passes of the last rendered camera to
 * check which shaders ran, in what order and with which material values. Several tests also check
 * that a frame leaves no extra materials or temporary render textures behind. Passes lists shader
 * names with the Hidden/ prefix dropped. Start clicks through to slot 0 unless play is false, in
 * which case only the main menu scene runs.
 */
using System.Linq;
using PreparingForBattle.Core;
using UnityEngine;
using Xunit;

public class RenderTests : EngineTest
{
    static void Start(bool play = true)
    {
        LoadScene("MainMenu");
        if (play) foreach (string l in new[] { "click Play", "click Slot 0", "wait 0.2" }) Commands.Run(l);
    }

    static GameObject[] Planets => GameObject.FindGameObjectsWithTag("Planet");
    static string Passes() => string.Join(" ", Camera.lastRendered.passes.Select(m => m.shader.name.Replace("Hidden/", "")));

    [Fact]
    public void TestSceneRunsAtmosphereAndOceanFarthestFirstThenSun()
    {
        Start();
        var pa = Planets[0].GetComponent<PlanetAtmosphere>();
        pa.wavelengths = new Vector3(700, 538, 440);
        pa.scatteringStrength = 1;
        // These counts are taken before the frame, so equal counts afterward show that the frame
        // releases every material and temporary texture it creates.
        int live = RenderTexture.liveTemporaries, materials = Material.live;
        Engine.Step();
        // Each of the three planets gives an atmosphere pass and then an ocean pass, and the sun
        // comes last.
        Assert.Equal("Atmosphere Ocean Atmosphere Ocean Atmosphere Ocean Sun", Passes());
        Assert.Equal(materials, Material.live);
        var passes = Camera.lastRendered.passes;
        Vector3 cam = Camera.main.transform.position;
        float[] dist = passes.Take(6).Select(m => { Vector4 c = m.GetVector("planetCentre"); return Vector3.Distance(cam, new Vector3(c.x, c.y, c.z)); }).ToArray();
        // An atmosphere pass and the ocean pass after it share one planet centre, and the centres
        // get closer pair by pair, so the farthest planet is drawn first.
        Assert.True(dist[0] == dist[1] && dist[1] > dist[2] && dist[2] > dist[4]);
        // The pass is picked by the first planet's centre x and a planetRadius property, and
        // Single also checks that only one pass matches.
        Material atmos = passes.Single(m => m.GetVector("planetCentre").x == Planets[0].transform.position.x && m.properties.ContainsKey("planetRadius"));
        Vector4 k = atmos.GetVector("scatteringCoefficients");
        // Shorter wavelengths get larger coefficients: with strength 1, 440 gives the largest
        // value and 700 the smallest.
        Assert.Equal(new[] { 0.107, 0.306, 0.683 }, new[] { k.x, k.y, k.z }.Select(v => System.Math.Round(v, 3)));
        // The shader's planetRadius receives the component's inverseRadius, not a radius.
        Assert.Equal(pa.inverseRadius, atmos.GetFloat("planetRadius"));
        Assert.Equal(10, atmos.GetInt("numOpticalDepthPoints"));
        // The pass right after this atmosphere is its planet's ocean, which carries the ocean
        // radius.
        Assert.Equal(Planets[0].GetComponent<PlanetOcean>().radius, passes[passes.FindIndex(m => ReferenceEquals(m, atmos)) + 1].GetFloat("radius"));
        Assert.Equal(live, RenderTexture.liveTemporaries);
    }

    [Fact]
    public void MainMenuMakesThreeBrightenedIconsAndRestoresTheCamera()
    {
        // The icon list is static, so clearing it keeps icons from earlier runs out of the count.
        WindowIconTools.icons.Clear();
        Start(play: false);
        Camera cam = Camera.main;
        Vector3 pos = cam.transform.position;
        Engine.Run(0.25f);
        Assert.Empty(WindowIconTools.icons);
        Engine.Run(0.1f);
        // No icons exist by 0.25 s, and by 0.35 s there are three, in this order.
        Assert.Equal(new[] { "Small", "Big", "Overlay" }, WindowIconTools.icons.Select(i => i.kind));
        Texture2D icon = WindowIconTools.icons[0].texture;
        Assert.Equal((720, 720), (icon.width, icon.height));
        // Index 720 * 360 is the first pixel of row 360, halfway up the 720-pixel icon.
        Assert.Equal(new Color(0.1f, 0.1f, 0.1f, -0.1f), icon.GetPixels()[720 * 360]);
        // Capturing icons must leave the camera at its old position and clearing to the skybox.
        Assert.Equal(pos, cam.transform.position);
        Assert.Equal(CameraClearFlags.Skybox, cam.clearFlags);
        Assert.Equal("Ocean", Passes());
    }

    [Fact]
    public void PlanetWithoutAtmosphereAddsOnlyItsOcean()
    {
        Start();
        // Only the first planet keeps its atmosphere.
        foreach (var p in Planets.Skip(1)) p.GetComponent<PlanetAtmosphere>().drawAtmosphere = false;
        Engine.Step();
        Assert.Equal(1, Passes().Split(' ').Count(p => p == "Atmosphere"));
    }

    [Fact]
    public void WithoutMainLightWarnsAndAddsNoPass()
    {
        Start();
        Object.DestroyImmediate(GameObject.FindGameObjectWithTag("MainLight"));
        int warnings = 0;
        Application.LogCallback log = (text, trace, type) => { if (text.Contains("Main light not found")) warnings++; };
        Application.logMessageReceived += log;
        Engine.Step();
        Application.logMessageReceived -= log;
        // The warning is expected twice in the single frame, and no pass is recorded.
        Assert.Equal(2, warnings);
        Assert.Empty(Camera.lastRendered.passes);
    }

    [Fact]
    public void EmptyChainCopiesSourceToDestination()
    {
        Start();
        Camera.main.GetComponent<AtmosphereRenderer>().renderOcean = false;
        foreach (var p in Planets) p.GetComponent<PlanetAtmosphere>().drawAtmosphere = false;
        int materials = Material.live;
        Engine.Step();
        // With no atmosphere or ocean to draw, the effect falls back to a plain Unlit/Texture copy
        // ahead of the sun pass.
        Assert.Equal("Unlit/Texture Sun", Passes());
        Assert.Equal(materials, Material.live);
    }

    // The last image effect of a camera that renders to the screen gets a null destination.
    [Fact]
    public void LastEffectWritesTheScreenThroughANullDestination()
    {
        Start();
        Camera.main.GetComponent<SunRenderer>().enabled = false;
        Engine.Step();
        Assert.Equal("Atmosphere Ocean Atmosphere Ocean Atmosphere Ocean", Passes());
        foreach (var p in Planets) p.GetComponent<PlanetAtmosphere>().drawAtmosphere = false;
        Camera.main.GetComponent<AtmosphereRenderer>().renderOcean = false;
        Engine.Step();
        // With the sun off and nothing else to draw, a single copy is the last effect.
        Assert.Equal("Unlit/Texture", Passes());
    }

    [Fact]
    public void OceanEffectDrawsEachOceanAndCopiesWhenNoneDraws()
    {
        Start(play: false);
        // The offset copy gives the scene a second planet, so two ocean passes are expected.
        Object.Instantiate(Planets[0]).transform.position += Vector3.one * 50;
        Engine.Step();
        // Counting after one frame has already run means the comparison covers only later frames.
        int materials = Material.live;
        Engine.Step();
        Assert.Equal("Ocean Ocean", Passes());
        foreach (var p in Planets) p.GetComponent<PlanetOcean>().drawOcean = false;
        Engine.Step();
        Assert.Equal("Unlit/Texture", Passes());
        Assert.Equal(materials, Material.live);
    }
}
