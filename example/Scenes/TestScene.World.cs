// TestScene's world: the player, the ship, the planets and what belongs to them.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    static void BuildWorld()
    {
        player = Make("Player", null, new Vector3(0, 0, 0), typeof(Rigidbody), typeof(SphereCollider), typeof(Movement), typeof(PlayerInfo));
        player.tag = "Player";
        player.GetComponent<SphereCollider>().radius = 1f;
        playerCamera = Make("Main Camera", player.transform, new Vector3(0, 0.6f, 0), typeof(Camera), typeof(AtmosphereRenderer), typeof(SunRenderer), typeof(CurrentControl));
        playerCamera.tag = "MainCamera";
        AtmosphereRenderer atmosphere = playerCamera.GetComponent<AtmosphereRenderer>();
        atmosphere.atmosShader = Shader.Find("Hidden/Atmosphere");
        Field(atmosphere, "oceanShader", Shader.Find("Hidden/Ocean"));
        SunRenderer sun = playerCamera.GetComponent<SunRenderer>();
        Field(sun, "shader", Shader.Find("Hidden/Sun"));
        Field(sun, "radius", 1500f);
        Field(sun, "color", new Color(1f, 0.9f, 0.7f));
        GameObject groundCheck = Make("Ground Check", player.transform, new Vector3(0, -1f, 0));
        GameObject flashlight = Make("Flashlight", playerCamera.transform, typeof(Light));
        flashlight.GetComponent<Light>().enabled = false;
        GameObject fakeShipUI = Make("Fake Ship UI", hud.transform, typeof(RectTransform));
        fakeShipUI.SetActive(false);

        Material metal = new Material(Shader.Find("Standard")) { name = "Ship Metal" };
        Material grate = new Material(Shader.Find("Standard")) { name = "Ship Grate" };
        Movement movement = player.GetComponent<Movement>();
        Field(movement, "cam", playerCamera);
        Field(movement, "groundCheck", groundCheck.transform);
        Field(movement, "ground", (LayerMask)((1 << 12) | (1 << 13)));
        Field(movement, "ladderMask", (LayerMask)(1 << 14));
        Field(movement, "flashlight", flashlight.GetComponent<Light>());
        Field(movement, "fakeShipUI", fakeShipUI);
        var sounds = new List<AudioClip>();
        foreach (string clip in new[] { "Footstep Default", "Footstep Universal", "Footstep Metal", "Footstep Grate" }) sounds.Add(new AudioClip { name = clip });
        Field(movement, "sounds", sounds);
        Field(movement, "materialSounds", new List<MaterialSound>
        {
            new MaterialSound { material = metal, sound = MaterialSound.Sound.Metal },
            new MaterialSound { material = grate, sound = MaterialSound.Sound.Grate },
        });
        player.GetComponent<PlayerInfo>().justSpawned = true;

        BuildShip(metal, grate);
        for (int i = 0; i < 3; i++) BuildPlanet(i);
    }

    static void BuildShip(Material metal, Material grate)
    {
        GameObject ship = Make("Ship", null, new Vector3(0, 0, 20), typeof(NewShipMovement));
        ship.tag = "Ship";
        foreach (var (name, position, radius) in new[] { ("InsideShipTrigger", Vector3.zero, 4f), ("CockpitTrigger", new Vector3(0, 0, 3), 1f), ("Ladder", new Vector3(0, 0, -3), 1f) })
        {
            GameObject trigger = Make(name, ship.transform, position, typeof(SphereCollider));
            trigger.GetComponent<SphereCollider>().isTrigger = true;
            trigger.GetComponent<SphereCollider>().radius = radius;
            if (name == "Ladder") trigger.layer = 14;
        }
        GameObject floor = Make("Floor", ship.transform, new Vector3(0, -1, 0), typeof(MeshRenderer), typeof(MeshCollider), typeof(ColliderCousin));
        floor.layer = 13;
        var mesh = new Mesh { name = "Floor", vertices = new[] { new Vector3(-4, 0, -4), new Vector3(-4, 0, 4), new Vector3(0, 0, 4), new Vector3(0, 0, -4), new Vector3(4, 0, 4), new Vector3(4, 0, -4) } };
        mesh.subMeshCount = 2;
        mesh.SetTriangles(new[] { 0, 1, 2, 0, 2, 3 }, 0);
        mesh.SetTriangles(new[] { 3, 2, 4, 3, 4, 5 }, 1);
        floor.GetComponent<MeshCollider>().sharedMesh = mesh;
        floor.GetComponent<MeshRenderer>().sharedMaterials = new[] { metal, grate };
        floor.GetComponent<ColliderCousin>().meshRenderer = floor.GetComponent<MeshRenderer>();
        floor.GetComponent<ColliderCousin>().meshCollider = floor.GetComponent<MeshCollider>();
        Make("Pilot pos tracker", ship.transform, new Vector3(0, 0, 3));
    }

    static void BuildPlanet(int index)
    {
        TestPlanet planet = Planet("Planet " + index, index, 100);
        Transform surface = planet.transform;
        GameObject tree = Make("Tree", surface, new Vector3(0, 101, 3), typeof(SphereCollider), typeof(Resource));
        Resource wood = tree.GetComponent<Resource>();
        wood.resourceSupplies.Add(new ResourceSupply { itemID = ItemID.Log, amountPer = 1, removeAmount = 1, chance = 1 });
        wood.secondaryResourceSupplies.Add(new ResourceSupply { itemID = ItemID.Thatch, amountPer = 2, removeAmount = 1, chance = 1 });
        GameObject rock = Make("Rock", surface, new Vector3(3, 101, 0), typeof(SphereCollider), typeof(Resource));
        Resource ore = rock.GetComponent<Resource>();
        ore.resourceSupplies.Add(new ResourceSupply { itemID = ItemID.Stone, amountPer = 2, removeAmount = 1, chance = 1 });
        ore.resourceSupplies.Add(new ResourceSupply { itemID = ItemID.RawCopper, amountPer = 1, removeAmount = 2, chance = 0.5f });
        // Its sphere is small enough that, touching the player's, it is within attack range (1.45).
        Make("Hostile Mob", surface, new Vector3(30, 96, 0), typeof(Rigidbody), typeof(SphereCollider), typeof(HostileMob)).GetComponent<SphereCollider>().radius = 0.4f;
        Make("Crate", surface, new Vector3(0, 0, 110), typeof(Rigidbody), typeof(SphereCollider), typeof(PlanetObject));
        GameObject beacon = Make("Beacon", surface, new Vector3(-3, 101, 0), typeof(Rotating));
        Field(beacon.GetComponent<Rotating>(), "rotateDir", Vector3.up);
        Field(beacon.GetComponent<Rotating>(), "speed", 90f);
    }
}
