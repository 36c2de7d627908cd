/*
 * Configures a procedurally generated planet from a seeded random sequence. Start caches the
 * ocean, atmosphere and terrain generator, then calls Initialise. Initialise seeds Random, places
 * the planet and runs SetUp to size terrain, ocean, atmosphere and triggers. It then draws types,
 * gravity, colours and wavelengths, and names the object. Because every value comes from one
 * sequence, the order of Random calls decides what a given system looks like.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;
[RequireComponent(typeof(PlanetAtmosphere), typeof(PlanetOcean), typeof(SphereCollider))]
public class TestPlanet : MonoBehaviour
{   
    public int localPlanetNum;
    public SphereCollider planetEnterTrigger;
    public float targetRadius = 500;
    public float gravity = 10;
    public float gravitationFieldRange = 100;
    public float altitudeRange = 100;
    public bool drawGizmo = true;
    public string planetName = "Unnamed";
    public PlanetType planetType = PlanetType.Habitable;
    public ResourceType resourceType = ResourceType.Normal;
    public FoodType foodType = FoodType.Normal;
    public bool randomizeOnAwake;
    public Vector3 randomPositionBounds = new Vector3(3062, 3062, 3062);
    [SerializeField]
    private bool modelPlanet;
    [HideInInspector]
    public bool randomisePlayerLocation;
    private PlanetOcean po;
    private MeshGenerator gen;
    private PlanetAtmosphere pa;
    /// <summary>
    /// Initialise uses po, gen and pa, so calling it before Start has cached them finds them unset.
    /// </summary>
    void Start()
    {            
        po = GetComponent<PlanetOcean>();
        gen = GetComponentInChildren<MeshGenerator>();
        pa = GetComponent<PlanetAtmosphere>();
        Initialise();
    }

    public void Initialise()
    {   
        //Random seed
        if (!modelPlanet)
        {
            // The same system gives the same seed, so the draws below repeat; adding, removing or
            // reordering any Random call changes every later value for existing systems. Model
            // planets seed from the clock instead.
            Random.InitState(GameUtility.HashCoord(PlayerInfo.System));
            transform.position = randomPosition(randomPositionBounds);
        }
        else
            Random.InitState((int)DateTime.Now.Ticks);
        // Runs after placement so the terrain seed offset uses the new position.
        SetUp();
        if (!modelPlanet)
            planetType = (PlanetType)Random.Range(0,10);
        resourceType = (ResourceType)Random.Range(0,3);
        foodType = (FoodType)Random.Range(0,3);
        // Overrides the targetRadius - 10 that SetUp set, so 500 gives 489-491, while the collider
        // keeps 490.
        po.radius = targetRadius - (10 + Random.Range(-1f, 1f));
        gravity = Random.Range(9f, 12f);

        #region Land/Ocean colour
        //Colors!!!
        Vector3 col = new Vector3(0, 0, 0); //For floats

        gen.rockLight = Color.HSVToRGB(
            Random.Range(0f, 1f),
            Random.Range(0f, 0.4f),
            Random.Range(0.65f, 0.85f));

        // Reads the hue and saturation back, so dark rock matches light rock with a lower value of
        // 0.15-0.35.
        Color.RGBToHSV(gen.rockLight, out col.x, out col.y, out col.z);
        gen.rockDark = Color.HSVToRGB(col.x, col.y, Random.Range(0.15f, 0.35f));

        gen.sandLight = Color.HSVToRGB(
            1 - col.x,
            Random.Range(0.33f, 0.44f),
            Random.Range(0.82f, 1f));
        Color.RGBToHSV(gen.sandLight, out col.x, out col.y, out col.z);
        gen.sandDark = Color.HSVToRGB(col.x, Random.Range(0.33f, 0.44f), col.z / 2f);
        //Planet type specific:
        if (planetType == PlanetType.Winter || planetType == PlanetType.Freezing)
        {
            gen.grassLight = Color.HSVToRGB(0f, 0f, 1f);
            gen.grassDark = Color.HSVToRGB(0f, 0f, 0.79f);
            // Range(2,4) gives food type 2 or 3, replacing the earlier draw.
            foodType = (FoodType)Random.Range(2,4);
        } 
        else if (planetType == PlanetType.Dead)
        {
            gen.grassLight = gen.rockLight;
            gen.grassDark = gen.rockDark;
            foodType = FoodType.No;
            gen.sandLight = gen.rockLight;
            gen.sandDark = gen.rockDark;
            // An ocean radius of 2 instead of about 490, and gravity halved to 4.5-6.
            po.radius = 2;
            gravity *= 0.5f;
        }
        else if (planetType == PlanetType.Desert || planetType == PlanetType.Heatwave)
        {
            // Desert lowers noiseScale to 0.5 on the main and the index-1 generator and makes rock
            // from sand at value / 2.1, so 0.82 becomes about 0.39.
            po.radius = 2;
            (gen.densityGenerator as SphereDensity).noiseScale = 0.5f;
            (GetComponentsInChildren<MeshGenerator>()[1].densityGenerator as SphereDensity).noiseScale = 0.5f;
            gen.genSnow = false;
            gen.sandLight = Color.HSVToRGB(
            Random.Range(0.108f,0.18f),
            0.44f,
            0.82f);
            gen.sandDark = Color.HSVToRGB(
            Random.Range(0.108f, 0.18f),
            0.44f,
            0.55f);
            gen.grassLight = gen.sandLight;
            gen.grassDark = gen.sandDark;
            Color.RGBToHSV(gen.sandLight, out col.x, out col.y, out col.z);
            gen.rockLight = Color.HSVToRGB(col.x, col.y, col.z / 2.1f);
            Color.RGBToHSV(gen.sandDark, out col.x, out col.y, out col.z);
            gen.rockDark = Color.HSVToRGB(col.x, col.y, col.z / 2.1f);
        }
        else if (planetType == PlanetType.Radioactive || planetType == PlanetType.Temperate)
        {
            gen.grassLight = Color.HSVToRGB(
            Random.Range(0.127f, 0.283f),
            Random.Range(0.8f, 1f),
            1f);
            col = new Vector3(0, 0, 0);
            Color.RGBToHSV(gen.grassLight, out col.x, out col.y, out col.z);
            // Dark grass keeps the hue, with saturation 1 and value 1 / 2.1, about 0.48.
            gen.grassDark = Color.HSVToRGB(col.x, 1f, col.z / 2.1f);
        }
        else
        {
            gen.grassLight = Color.HSVToRGB(
            Random.Range(0f, 1f),
            Random.Range(0.6f, 0.8f),
            1f);
            col = new Vector3(0, 0, 0);
            Color.RGBToHSV(gen.grassLight, out col.x, out col.y, out col.z);
            gen.grassDark = Color.HSVToRGB(col.x, 1f, col.z / 2.1f);
        }
        #endregion

        #region Ocean colour
        pa.wavelengths.x = Random.Range(400f,700f);
        pa.wavelengths.y = Random.Range(400f, 700f);
        pa.wavelengths.z = Random.Range(400f, 700f);
        // Each wavelength is 400-700, and each deep channel is half of a linear map from 400→1 to
        // 700→0, so 550 gives 0.25; shallow water is 1.5 times that, at most 0.75.
        po.deepCol.r = ((300 - (pa.wavelengths.x - 400f)) / 300) / 2f;
        po.deepCol.g = ((300 - (pa.wavelengths.y - 400f)) / 300) / 2f;
        po.deepCol.b = ((300 - (pa.wavelengths.z - 400f)) / 300) / 2f;
        po.shallowCol.r = po.deepCol.r * 1.5f;
        po.shallowCol.g = po.deepCol.g * 1.5f;
        po.shallowCol.b = po.deepCol.b * 1.5f;
        #endregion
        
        planetName = GameUtility.GetPlanetNames(PlayerInfo.System)[localPlanetNum];
        name = "Planet " + planetName;
    }

    /// <summary>
    /// Tries up to 100 random points in the box until one passes the distance checks below; after
    /// the 100th try it returns the last point regardless.
    /// </summary>
    Vector3 randomPosition(Vector3 bounds)
    {
        int count = 100;
        bool tooClose = true;
        Vector3 trialPos = new Vector3(Random.Range(-randomPositionBounds.x, randomPositionBounds.x),
            Random.Range(-randomPositionBounds.y, randomPositionBounds.y),
            Random.Range(-randomPositionBounds.z, randomPositionBounds.z));
        while (tooClose)
        {
            tooClose = false;
            trialPos = new Vector3(Random.Range(-randomPositionBounds.x, randomPositionBounds.x),
                    Random.Range(-randomPositionBounds.y, randomPositionBounds.y),
                    Random.Range(-randomPositionBounds.z, randomPositionBounds.z));
            foreach (GameObject g in GameObject.FindGameObjectsWithTag("Planet"))
            {
                if (g.GetComponent<TestPlanet>() != this)
                {
                    // With targetRadius 500, a point closer than 1500 to another planet is
                    // rejected.
                    if (Vector3.Distance(trialPos, g.transform.position) < targetRadius * 3)
                    {
                        tooClose = true;
                    }
                    if (Vector3.Distance(trialPos, Vector3.zero) < targetRadius * 3) //Too close to centre
                    {
                        tooClose = true;
                    }
                }
            }
            count--;
            if (count <= 0)
                return trialPos;
        }
        return trialPos;
    }
    
    /// <summary>
    /// Copies the position as the noise seed offset for both generators, so terrain depends on
    /// placement, then sizes the density sphere, atmosphere, ocean and colliders from targetRadius.
    /// </summary>
    public void SetUp()
    {
        Vector3 seed = transform.position;
        // Index 1 is the ocean plane, so the children need at least two MeshGenerator components
        // in that order.
        MeshGenerator oceanPlane = GetComponentsInChildren<MeshGenerator>()[1];
        gen.seedOffset = seed;
        oceanPlane.seedOffset = seed;
        // Reads the density radius before the next line sets it to targetRadius.
        oceanPlane.boundsSize = Mathf.Floor((gen.densityGenerator as SphereDensity).radius * 0.2f);
        (gen.densityGenerator as SphereDensity).radius = targetRadius;

        pa.atmosphereRadius = targetRadius * 1.22f;
        pa.inverseRadius = -900;

        var myOcean = GetComponent<PlanetOcean>();
        myOcean.radius = targetRadius - 10;
        var myCollider = GetComponent<SphereCollider>();
        myCollider.radius = myOcean.radius;
        myCollider.isTrigger = true;

        // The entry trigger sits at 1.5 times the radius, e.g. 750 for 500.
        planetEnterTrigger.radius = targetRadius + (targetRadius / 2f);
        oceanPlane.UpdateAllChunks();
    }
    private void OnDrawGizmos()
    {
        if (!drawGizmo) return;
        Gizmos.color = new Color(0, 255, 0, 0.5f);
        Gizmos.DrawWireSphere(transform.position, gravitationFieldRange);
        Gizmos.DrawWireSphere(transform.position, altitudeRange);
    }
}
