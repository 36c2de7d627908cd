/*
 * Loads TestScene with a star-system position taken from PlayerPrefs, then runs frames with held
 * keys to check planet generation, player movement and gravity, hazards, mobs and objects on
 * planets. Hold turns seconds into a frame count, so the key stays down for the whole run. Place
 * sets the player at rest a given distance from a planet's centre, and tests that reload call
 * Engine.Reset themselves before loading again.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

public class WorldTests : EngineTest
{
    static GameObject Load(int x = 5)
    {
        // Only SystemX varies between calls, so changing it from 5 to 6 must change the generated
        // planets.
        PlayerPrefs.SetInt("SystemX", x);
        PlayerPrefs.SetInt("SystemY", 7);
        LoadScene("TestScene");
        return GameObject.FindGameObjectWithTag("Player");
    }

    static Transform Ship => GameObject.FindGameObjectWithTag("Ship").transform;

    static TestPlanet[] Planets() => GameObject.FindGameObjectsWithTag("Planet").Select(p => p.GetComponent<TestPlanet>()).ToArray();

    static void Hold(string control, float seconds)
    {
        // Rounding to whole frames can make the hold differ from the requested time by up to half
        // a frame.
        InputSystem.Hold(control, Mathf.RoundToInt(seconds / Engine.FrameTime));
        Engine.Run(seconds);
    }

    // At rest on the planet's -z side (rising is -velocity.z).
    static void Place(GameObject player, Component planet, float height)
    {
        player.transform.position = planet.transform.position + Vector3.back * height;
        player.GetComponent<Rigidbody>().velocity = Vector3.zero;
    }

    [Fact]
    public void PlanetsRepeatPerSystemApartWithTerrain()
    {
        Load();
        // Name, position, type and gravity are joined, so equal strings mean the same generated
        // layout.
        string Summary() => string.Join(";", Planets().Select(p => p.name + p.transform.position + p.planetType + p.gravity));
        string first = Summary();
        foreach (TestPlanet p in Planets())
        {
            // The planet itself is replaced by the world origin, so each planet must be at least
            // three target radii from every other planet and from the origin.
            Assert.All(Planets().Select(o => o == p ? Vector3.zero : o.transform.position), o => Assert.True(Vector3.Distance(o, p.transform.position) >= 3 * p.targetRadius));
            // Dead, Desert and Heatwave planets get an ocean radius of exactly 2, and no other
            // type does.
            Assert.Equal(p.planetType == PlanetType.Dead || p.planetType == PlanetType.Desert || p.planetType == PlanetType.Heatwave, p.GetComponent<PlanetOcean>().radius == 2);
            // The terrain is the layer-12 mesh collider centred on the planet, and its farthest
            // vertex must equal targetRadius to three decimals.
            var terrain = p.GetComponentsInChildren<MeshCollider>().Single(c => c.gameObject.layer == 12 && c.transform.position == p.transform.position);
            Assert.Equal(p.targetRadius, terrain.sharedMesh.vertices.Max(v => v.magnitude), 3);
        }
        Assert.Contains(Planets(), p => p.GetComponent<PlanetOcean>().radius == 2);
        Engine.Reset();
        Load();
        // Resetting and loading the same system again must reproduce the layout exactly.
        Assert.Equal(first, Summary());
        Engine.Reset();
        Load(6);
        Assert.NotEqual(first, Summary());
    }

    [Fact]
    public void PlayerStandsWalksJumpsWhenGroundedOrInWater()
    {
        var player = Load();
        var planet = Planets().First(p => p.GetComponent<PlanetOcean>().radius > 60);
        Place(player, planet, 110);
        Engine.Run(2);
        Assert.True(player.GetComponent<Movement>().grounded);
        Assert.InRange(Vector3.Distance(player.transform.position, planet.transform.position), 98f, 101.1f);
        // First landing: the ship beside the player.
        Assert.InRange(Vector3.Distance(Ship.position, player.transform.position), 3f, 8f);
        var start = player.transform.position;
        Hold("<Keyboard>/w", 1);
        // One second of holding W must move the player between 3 and 5 units.
        Assert.InRange(Vector3.Distance(player.transform.position, start), 3f, 5f);
        Engine.Run(0.5f);
        // Jump (+1 m/s): grounded, in the air (no), in water.
        foreach (var (height, least, most) in new[] { (0f, 0.3f, 1f), (120f, -3f, -1.2f), (50f, 0f, 1f) })
        {
            // A height of 0 jumps from where the player already stands; other heights place the
            // player and let them settle for 0.1 s first.
            if (height > 0) { Place(player, planet, height); Engine.Run(0.1f); }
            Hold("<Keyboard>/space", 0.05f);
            // In the air at 120 the jump must not apply, so the player is already falling at 1.2
            // to 3 units per second.
            Assert.InRange(-player.GetComponent<Rigidbody>().velocity.z, least, most);
        }
    }

    [Fact]
    public void HazardsDrainAtTheirRatesAndDeathReloads()
    {
        var player = Load();
        var info = player.GetComponent<PlayerInfo>();
        Planets()[0].planetType = PlanetType.Toxic;
        Place(player, Planets()[0], 102);
        foreach (var (where, rate) in new[] { (player.transform.position, 12f / 900f), (Vector3.zero, 12f / 720f) })
        {
            player.transform.position = where;
            // One second passes after each move before the reading, and the drain over the next 3
            // s must match that spot's rate: 12/900 per second beside the planet and 12/720 at the
            // origin.
            Engine.Run(1);
            float shield = info.shield;
            Engine.Run(3);
            Assert.Equal(shield - 3 * rate, info.shield, 3);
            // The shield bar's x scale tracks the shield value.
            Assert.Equal(info.shield, GameObject.Find("Shield Bar").transform.localScale.x, 3);
        }
        info.health = 0;
        Engine.Run(0.2f);
        // Unity's equality makes the destroyed player compare equal to null, and a new
        // Player-tagged object must exist after the reload.
        Assert.True(player == null && GameObject.FindGameObjectWithTag("Player"));
    }

    [Fact]
    public void MobChasesAndHitsOncePerDelay()
    {
        var player = Load();
        Transform mob = Planets()[0].transform.Find("Hostile Mob");
        Place(player, Planets()[0], 101);
        mob.position = player.transform.position + Vector3.right * 20;
        Engine.Run(2);
        var toPlayer = player.transform.position - mob.position;
        // A dot product above 0.9 means the mob faces within about 26 degrees of the player.
        Assert.True(toPlayer.magnitude < 15 && Vector3.Dot(mob.forward, toPlayer.normalized) > 0.9f);
        var info = player.GetComponent<PlayerInfo>();
        var hits = new System.Collections.Generic.List<float>();
        // Health starts at 1 and is re-read after each frame, so every frame where it drops is
        // logged as one hit until 12 s.
        for (float health = 1; Time.time < 12; health = info.health)
        {
            Engine.Step();
            if (info.health < health) hits.Add(Time.time);
        }
        Assert.True(hits.Count >= 3);
        // Consecutive hits must be at least 0.9 s apart, with one frame of slack for stepping.
        Assert.All(hits.Zip(hits.Skip(1)), hit => Assert.True(hit.Second - hit.First > 0.9f - Engine.FrameTime));
    }

    [Fact]
    public void PlanetObjectStandsUprightRotatingSpins()
    {
        Load();
        Transform planet = Planets()[0].transform, crate = planet.Find("Crate"), beacon = planet.Find("Beacon");
        var turned = beacon.rotation;
        Engine.Run(0.5f);
        // The beacon must turn 45 degrees in 0.5 s.
        Assert.Equal(45f, Quaternion.Angle(turned, beacon.rotation), 0);
        Engine.Run(2.5f);
        Assert.InRange(Vector3.Distance(crate.position, planet.position), 98f, 100.6f);
        // A dot product above 0.999 keeps the crate within about 2.6 degrees of the planet's
        // radial direction.
        Assert.True(Vector3.Dot(crate.up, (crate.position - planet.position).normalized) > 0.999f);
        Assert.True(crate.GetComponent<Rigidbody>().velocity.magnitude < 0.1f);
    }

    [Fact]
    public void GravityIsTheShipsThePlanetsOrNone()
    {
        var player = Load();
        var move = player.GetComponent<Movement>();
        var body = player.GetComponent<Rigidbody>();
        // Tilting the ship 30 degrees about z separates the ship's up from world up, so standing
        // along Ship.up shows that the ship's gravity applies.
        Ship.eulerAngles = new Vector3(0, 0, 30);
        player.transform.position = Ship.position + Ship.right * 2;
        Engine.Run(1);
        Assert.True(move.insideShip && move.grounded && Vector3.Dot(player.transform.up, Ship.up) > 0.999f);
        // A local y of 0 puts the player on the ship floor's plane.
        Assert.Equal(0f, Ship.InverseTransformPoint(player.transform.position).y, 2);
        // On the floor's second submesh: its material's sound.
        Hold("<Keyboard>/w", 1);
        // Every footstep source must play this one clip.
        Assert.Equal(new[] { "Footstep Grate" }, player.GetComponents<AudioSource>().Select(a => a.clip.name).Distinct());
        var planet = Planets()[1];
        // Five units inside the field range, the planet's gravity pulls the player toward its
        // centre, which is +z from this side.
        Place(player, planet, planet.gravitationFieldRange - 5);
        Engine.Run(0.5f);
        Assert.True(!move.insideShip && move.gravityScale == planet.gravity && body.velocity.z > 1);
        // Ten more units take the player outside the field, after which velocity must stay
        // unchanged because no gravity acts.
        player.transform.position += Vector3.back * 10;
        Engine.Step();
        var velocity = body.velocity;
        Engine.Run(0.5f);
        Assert.Equal(velocity, body.velocity);
    }
}
