/*
 * Drives a first-person rigidbody player and tracks its survival stats. Update reads input and
 * decides whether the player is in the ship, inside a planet's gravity field or in free space. It
 * then aligns the body to that mode's up direction and leaves jump, sprint and localUp for
 * FixedUpdate. FixedUpdate applies gravity, jumps, climbing and smoothed walking only in the first
 * two modes. PlayerInfo on the same object supplies stamina, reads insideShip and grounded,
 * applies hazards and drains, redraws the HUD, places the ship after spawning and restarts the
 * scene when health runs out.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

public class Movement : MonoBehaviour
{
    /// <summary>
    /// Created in OnEnable and disabled in OnDisable; every input read in this class goes through
    /// it.
    /// </summary>
    private Controls controls;

    /// <summary>
    /// Multiplier on look input per second of frame time, used for yaw and pitch in every mode.
    /// </summary>
    public float mouseSensitivity = 1f;

    [SerializeField] private float jumpForce = 5f;

    [SerializeField] private float walkSpeed = 5f;

    [SerializeField] private float sprintSpeed = 15f;

    /// <summary>
    /// Overwritten every frame from the held Sprint input; toggleSprinting flips on each
    /// ToggleSprint press, and either one makes FixedUpdate use sprintSpeed while stamina is above
    /// zero.
    /// </summary>
    [SerializeField] private bool heldSprinting = false;
    [SerializeField] private bool toggleSprinting = false;

    /// <summary>
    /// Camera pitch in degrees, built up from look input and clamped to -90..90 in the ship and
    /// planet modes, where the body itself only yaws.
    /// </summary>
    private float verticalLookRotation;

    private Rigidbody rb;

    /// <summary>
    /// Set by Update on a jump press while grounded or in water, and reset by the FixedUpdate that
    /// applies the jump force, so one press gives one impulse.
    /// </summary>
    private bool jumped;
    /// <summary>
    /// True while a sphere of radius 1 at groundCheck overlaps any collider on the ground layers;
    /// recomputed each Update and also read by PlayerInfo for spawn setup.
    /// </summary>
    public bool grounded;

    [SerializeField] private GameObject cam;

    [SerializeField] private Transform groundCheck;
    [SerializeField] private LayerMask ground, ladderMask;

    /// <summary>
    /// Gravity force per physics step along -localUp: 10 in the ship, the planet's gravity value on
    /// a planet, and left as it was in free space, where no gravity is applied.
    /// </summary>
    public float gravityScale = 10f;

    [SerializeField] private float noGravBoostForce = 300f;

    [SerializeField] private float noGravRotateForce = 10f;

    /// <summary>
    /// Maps a material to an index into sounds; GetMaterialSound uses the first matching entry.
    /// </summary>
    [SerializeField] private List<MaterialSound> materialSounds = new List<MaterialSound>();

    /// <summary>
    /// Index 0 plays when no material is found below, index 1 for materials with no mapping; mapped
    /// entries index in by their sound value.
    /// </summary>
    [SerializeField] private List<AudioClip> sounds = new List<AudioClip>();

    /// <summary>
    /// SmoothDamp's velocity state; it has to persist across FixedUpdates or the smoothing restarts
    /// every step.
    /// </summary>
    private Vector3 currentVelocity;

    [SerializeField] private Light flashlight;

    /// <summary>
    /// Set and cleared by entering and leaving the trigger named InsideShipTrigger; checked before
    /// onPlanet in Update.
    /// </summary>
    public bool insideShip;

    [SerializeField] private bool onPlanet;

    /// <summary>
    /// True when the player is nearer the planet centre than its ocean radius; cuts gravity to 35%
    /// and allows jumping while not grounded.
    /// </summary>
    bool inWater;

    [SerializeField] private GameObject fakeShipUI;

    /// <summary>
    /// Seconds since the last step, grown every frame even in the air, so a step plays as soon as
    /// the player lands and moves if 0.55 s have passed.
    /// </summary>
    private float footstepTimer;

    private PlayerInfo playerInfo;

    /// <summary>
    /// Set by entering a Ladder trigger while looking at the ladder layer; FixedUpdate then swaps
    /// horizontal walking and gravity for vertical movement.
    /// </summary>
    private bool climbing;
    private GameObject climbingLadder;

    /// <summary>
    /// Body's current up direction, refreshed by Update in the ship and planet modes and read by
    /// FixedUpdate for the jump and gravity forces.
    /// </summary>
    private Vector3 localUp;

    private void Awake()
    {

    }

    /// <summary>
    /// Example: an entry for the hit material whose sound casts to 3 plays sounds[3]; with no
    /// entry, sounds[1]. sounds needs at least two clips.
    /// </summary>
    AudioClip GetMaterialSound(Material material)
    {
        if (material == null) { return sounds[0]; } // default
        foreach (MaterialSound materialSound in materialSounds)
        {
            if (materialSound.material == material) { return sounds[(int)materialSound.sound]; }

        }
        return sounds[1]; // universal

    }

    public void OnEnable()
    {
        controls = new Controls();

        controls.Enable();
    }

    public void OnDisable()
    {
        controls.Disable();
    }

    private void Start()
    {
        // Locks the cursor for mouse look; Update uses the Rigidbody and PlayerInfo fetched here
        // without null checks, so both must be on this object.
        Cursor.lockState = CursorLockMode.Locked;
        rb = GetComponent<Rigidbody>();
        playerInfo = GetComponent<PlayerInfo>();
    }

    /// <summary>
    /// Plays one step sound only when grounded, with move input of at least 0.1, and 0.55 s after
    /// the last step; ignoreTimer skips all three gates but still resets the timer. Each step adds
    /// its own AudioSource, removed 1.75 s later, so overlapping steps don't cut each other off.
    /// </summary>
    void Footstep(bool ignoreTimer = false)
    {
        footstepTimer += Time.deltaTime;
        if (!grounded && !ignoreTimer) { return; }
        if (controls.Ground.Move.ReadValue<Vector2>().magnitude < 0.1f && !ignoreTimer) { return; }
        if (footstepTimer < 0.55f && !ignoreTimer) { return; }


        footstepTimer = 0f;

        Material below = GetMaterialBelow();
        AudioSource footsteps = gameObject.AddComponent<AudioSource>();
        footsteps.clip = GetMaterialSound(below);
        // Random volume and pitch per step keep repeated clips from sounding identical.
        footsteps.volume = UnityEngine.Random.Range(0.25f, 0.45f);
        footsteps.pitch = UnityEngine.Random.Range(0.85f, 1.1f);
        footsteps.Play();
        Destroy(footsteps, 1.75f);
    }

    private void Update()
    {
        // Clears physics spin each frame so collisions can't turn the body; all rotation comes
        // from input and the alignment code below.
        rb.angularVelocity = Vector3.zero;

        // grounded check
        if (Physics.OverlapSphere(groundCheck.position, 1f, ground).Length != 0)
        {
            grounded = true;
        }
        else
        {
            grounded = false;
        }

        // Called every frame so its timer advances; it returns early unless a step is due.
        Footstep();

        // controls

        // jumping
        if (controls.Ground.Jump.triggered) { if (grounded || inWater) { jumped = true; } }

        // sprinting
        if (controls.Ground.Sprint.ReadValue<float>() > 0f) { heldSprinting = true; } else { heldSprinting = false; }
        if (controls.Ground.ToggleSprint.triggered) { toggleSprinting = !toggleSprinting; }

        // flashlight

        if (controls.Ground.Flashlight.triggered) { flashlight.enabled = !flashlight.enabled; }

        // walk/sprint stats
        playerInfo.stamina += ((heldSprinting || toggleSprinting) && controls.Ground.Move.ReadValue<Vector2>().magnitude > 0.1f) ? (-0.115f * Time.deltaTime) : ((controls.Ground.Move.ReadValue<Vector2>().magnitude > 0.1f) ? (0.1f * Time.deltaTime) : (0.3f * Time.deltaTime));

        // The line above drains stamina at 0.115 per second while sprinting and moving and refills
        // it at 0.1 per second while walking or 0.3 while still; from full, sprinting lasts about
        // 8.7 s.
        playerInfo.stamina = Mathf.Clamp(GetComponent<PlayerInfo>().stamina, 0f, 1f);



        // planet shenanigans

        // if the player is near a planet (and maybe in a gravitation field) set gravity to on a planet, if the player is inside the ship set gravity to high, otherwise in deep space so let the player do stupid funny stuff

        float closestDistance = Mathf.Infinity;
        // Picks the nearest Planet-tagged object whose distance is within its own
        // gravitationFieldRange, e.g. A at 500 with range 400 is skipped and B at 900 with range
        // 1000 is chosen. Each planet needs TestPlanet, and the chosen one also PlanetOcean.
        GameObject closestPlanet = null;

        foreach (GameObject planet in GameObject.FindGameObjectsWithTag("Planet"))
        {
            float dist = Vector3.Distance(transform.position, planet.transform.position);

            if (dist < closestDistance && dist < planet.GetComponent<TestPlanet>().gravitationFieldRange)
            {
                closestDistance = dist;
                closestPlanet = planet;
            }
        }

        // onPlanet here and PlayerInfo.hostPlanet come from separate distance tests: gravity range
        // here, 1.5 times targetRadius there.
        if (closestPlanet == null) { onPlanet = false; }
        else { onPlanet = true; }


        // gravity applied in fixed update

        if (insideShip)
        {
            gravityScale = 10f;

            localUp = PlanetObject.LocalToWorldVector(transform.rotation, Vector3.up);

            Vector3 shipUp = GameObject.FindGameObjectWithTag("Ship").transform.up;

            // Shortest rotation bringing the body's up onto the ship's up, keeping the heading; a
            // Ship-tagged object must exist.
            transform.rotation = Quaternion.FromToRotation(localUp, shipUp) * transform.rotation;

            // Yaw turns the whole body around its up axis; pitch is kept apart and applied to the
            // camera only.
            transform.Rotate(Vector3.up * controls.Ground.Look.ReadValue<Vector2>().x * mouseSensitivity * Time.deltaTime);

            verticalLookRotation += controls.Ground.Look.ReadValue<Vector2>().y * mouseSensitivity * Time.deltaTime;

            verticalLookRotation = Mathf.Clamp(verticalLookRotation, -90f, 90f);

            // Positive vertical input gives a negative x angle and tilts the camera up; 30
            // accumulated degrees sets (-30, 0, 0).
            cam.transform.localEulerAngles = Vector3.left * verticalLookRotation;

        }
        else if (onPlanet)
        {
            TestPlanet planetProps = closestPlanet.GetComponent<TestPlanet>();

            float radius = closestPlanet.GetComponent<PlanetOcean>().radius;

            Vector3 planetPos = closestPlanet.transform.position;

            // Up points from the planet centre out through the player, so it differs at every
            // point on the surface.
            Vector3 gravityUp = (transform.position - planetPos).normalized;

            gravityScale = planetProps.gravity;

            if (Vector3.Distance(transform.position, closestPlanet.transform.position) < radius)
            {
                inWater = true;
            }
            else
            {
                inWater = false;
            }

            localUp = PlanetObject.LocalToWorldVector(transform.rotation, Vector3.up);

            // Same alignment as in the ship, now to the radial up, run every frame so the body
            // stays upright while walking around the sphere.
            transform.rotation = Quaternion.FromToRotation(localUp, gravityUp) * transform.rotation;

            transform.Rotate(Vector3.up * controls.Ground.Look.ReadValue<Vector2>().x * mouseSensitivity * Time.deltaTime);

            verticalLookRotation += controls.Ground.Look.ReadValue<Vector2>().y * mouseSensitivity * Time.deltaTime;

            verticalLookRotation = Mathf.Clamp(verticalLookRotation, -90f, 90f);

            cam.transform.localEulerAngles = Vector3.left * verticalLookRotation;

        }
        else
        {
            // Free space: look input pitches and yaws the body directly and NoGravRotate rolls it,
            // with no clamp, since there is no up to keep.
            transform.Rotate(new Vector3(-controls.Ground.Look.ReadValue<Vector2>().y * mouseSensitivity, controls.Ground.Look.ReadValue<Vector2>().x * mouseSensitivity, controls.Ground.NoGravRotate.ReadValue<float>() * noGravRotateForce) * Time.deltaTime);

            // Forward input thrusts along the view; FixedUpdate does nothing in this mode, so this
            // is the only velocity change made here.
            rb.AddForce(cam.transform.forward * controls.Ground.Move.ReadValue<Vector2>().y * Time.deltaTime * noGravBoostForce);
        }
    }

    private void FixedUpdate()
    {
        // non-controlled

        float moveSpeed = (heldSprinting || toggleSprinting) && playerInfo.stamina > 0f ? sprintSpeed : walkSpeed;

        // controlled

        if (onPlanet || insideShip)
        {
            // Local space makes x strafe, z forward and y the body's up; walking keeps the
            // existing y so jumps and gravity carry through.
            Vector3 localMoveVelocity = transform.InverseTransformDirection(rb.velocity);

            if (jumped)
            {
                // With defaults the force is 5 × 10 = 50 for one physics step, and gravity is
                // skipped that step.
                rb.AddForce(localUp * jumpForce * 10f);

                jumped = false;
            }
            else if (!climbing)
            {
                // Water cuts gravity to 35%, e.g. 10 becomes 3.5; climbing switches gravity off.
                rb.AddForce(-localUp * gravityScale * (inWater ? 0.35f : 1f));
            }

            if (climbing)
            {
                localMoveVelocity.y = controls.Ground.Move.ReadValue<Vector2>().y * moveSpeed;
                // While not climbing up, the camera ray must still see a ladder within 5 units or
                // climbing ends; otherwise leaving the trigger ends it.
                if (localMoveVelocity.y <= 0.1f) { climbing = Physics.Raycast(cam.transform.position, cam.transform.forward, 5f, ladderMask); }
            }
            else
            {
                localMoveVelocity.z = controls.Ground.Move.ReadValue<Vector2>().y * moveSpeed;
                localMoveVelocity.x = controls.Ground.Move.ReadValue<Vector2>().x * moveSpeed;
            }


            // Eases the whole velocity, vertical part included, toward the target with 0.1 s
            // smoothing, so starts and stops ramp.
            rb.velocity = Vector3.SmoothDamp(rb.velocity, transform.TransformDirection(localMoveVelocity), ref currentVelocity, 0.1f);
        }
    }

    /// <summary>
    /// Marks in the Scene view where a downward ray hits the ground layers.
    /// </summary>
    private void OnDrawGizmos()
    {
        Physics.Raycast(transform.position, -transform.up, out RaycastHit hit, Mathf.Infinity, ground);
        Gizmos.DrawSphere(hit.point, 0.1f);
    }

    /// <summary>
    /// Raycasts down, maps the hit triangle to its submesh and returns the renderer material at
    /// that index. Returns null for no hit, a sphere collider, any other non-mesh collider or a
    /// failed lookup; GetMaterialSound plays sounds[0] for null.
    /// </summary>
    Material GetMaterialBelow()
    {
        if (!Physics.Raycast(transform.position, -transform.up, out RaycastHit hit, 1.4920001f, ground)) { return null; }
        if (hit.collider is SphereCollider) { return null; }


        MeshCollider meshCollider;
        try
        {
            meshCollider = (MeshCollider)hit.collider;
        }
        catch (Exception e)
        {
            print("Unallowed cast " + e);
            return null;
        }
        Mesh mesh = meshCollider.sharedMesh;

        // Index-buffer position of the hit triangle, three indices per triangle, compared with
        // each submesh's index count below.
        int submesh = hit.triangleIndex * 3;

        int i = 0;
        // Subtracts whole submeshes until the position falls inside one: triangleIndex 10 gives
        // 30, a first submesh of 24 indices leaves 6, a second of 36 holds it, so i = 1.
        for (; i < mesh.subMeshCount; i++)
        {
            int trianglesAmount = mesh.GetTriangles(i).Length;
            if (trianglesAmount > submesh) { break; }
            submesh -= trianglesAmount;
        }
        try
        {
            // Materials come from the renderer held by the ColliderCousin on the collider's
            // object; a missing component or an index past the array lands in the catch and
            // returns null.
            Material[] mats = meshCollider.GetComponent<ColliderCousin>().meshRenderer.sharedMaterials;
            return mats[i];
        }
        catch (Exception e) { Debug.LogWarning(e); return null; }
    }

    /// <summary>
    /// Trigger roles are matched by exact GameObject name, so those objects must keep these names.
    /// </summary>
    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.name == "InsideShipTrigger")
        {
            insideShip = true;
        }
        else if (col.gameObject.name == "CockpitTrigger")
        {
            fakeShipUI.SetActive(true);
        }
        else if (col.gameObject.name == "Ladder")
        {
            // Climbing also needs the camera to face a ladder-layer collider within 5 units.
            if (Physics.Raycast(cam.transform.position, cam.transform.forward, 5f, ladderMask)) { climbing = true; climbingLadder = col.gameObject; }
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.name == "InsideShipTrigger")
        {
            insideShip = false;
        }
        else if (col.gameObject.name == "CockpitTrigger")
        {
            fakeShipUI.SetActive(false);
        }
        else if (col.gameObject.name == "Ladder")
        {
            climbing = false;
        }

        // After any trigger exit while off-planet, the body takes the camera's world rotation and
        // the camera resets, so the view stays put while pitch moves onto the body for free
        // rotation.
        if (!onPlanet)
        {
            transform.rotation = cam.transform.rotation;
            cam.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
        }
    }

}

/// <summary>
/// Pickup popup record: time of the latest pickup of an item and the total gained since its line
/// appeared.
/// </summary>
public struct TimeAmountPair
{
    public float time;
    public int amount;

    public TimeAmountPair(float time, int amount)
    {
        this.time = time;
        this.amount = amount;
    }
}

/// <summary>
/// Holds the player's 0..1 stats, inventory and hotkeys, applies per-second hazards and drains, and
/// mirrors everything on the HUD; static helpers find the Player-tagged object to give items or
/// deal damage.
/// </summary>
public class PlayerInfo : MonoBehaviour
{
    [Header("Stats")]
    [Range(0f, 1f)] public float health = 1f;
    [Range(0f, 1f)] public float shield = 1f;

    [Range(0f, 1f)] public float hunger = 1f;
    [Range(0f, 1f)] public float thirst = 1f;
    [Range(0f, 1f)] public float radiation = 1f;

    [Range(0f, 1f)] public float stamina = 1f;

    public ItemID equippedItem = ItemID.None;

    public Dictionary<ItemID, int> inventory = new Dictionary<ItemID, int> { { ItemID.MiningBeam, 1 }, { ItemID.Knife, 1 }, { ItemID.DirtyWater, 10 }, { ItemID.Copper, 1 }, { ItemID.Iron, 1 }, { ItemID.Fibre, 2 } };

    public TestPlanet hostPlanet;

    [Header("References")]

    [SerializeField] private TMPro.TMP_Text TopRightText;
    [SerializeField] private TMPro.TMP_Text TopRightName;

    [SerializeField] private RectTransform healthRect;
    [SerializeField] private RectTransform shieldRect;
    [SerializeField] private Shader radial;
    [SerializeField] private UnityEngine.UI.Image hungerImage;
    [SerializeField] private UnityEngine.UI.Image thirstImage;
    [SerializeField] private UnityEngine.UI.Image radiationImage;
    [SerializeField] private UnityEngine.UI.Image staminaImage;
    [SerializeField] private UnityEngine.UI.Image hazardImage;
    [SerializeField] private TMPro.TMP_Text hazardText;

    public TMPro.TMP_Text getText;

    [Header("Other")]

    Dictionary<ItemID, TimeAmountPair> getTextTime = new Dictionary<ItemID, TimeAmountPair>();

    /// <summary>
    /// Key number to item, looked up after the Hotkeys value is decoded in Update.
    /// </summary>
    public Dictionary<int, ItemID> hotkeys = new Dictionary<int, ItemID> { { 1, ItemID.MiningBeam }, { 2, ItemID.Knife }, };

    /// <summary>
    /// System coordinates read from PlayerPrefs keys SystemX, SystemY and SystemZ, each 0 when
    /// unset.
    /// </summary>
    public static Vector3Int System {
        get{
            return new Vector3Int(PlayerPrefs.GetInt("SystemX", 0), PlayerPrefs.GetInt("SystemY", 0), PlayerPrefs.GetInt("SystemZ", 0));
        }
    }

    [Header("Player Setup Info")]

    public bool justSpawned;

    public GameObject planetSpawn;

    /// <summary>
    /// One material per radial icon so each arc is set separately; a single shared material would
    /// give all four the same arc.
    /// </summary>
    private Material hungerRadial;
    private Material thirstRadial;
    private Material radiationRadial;
    private Material staminaRadial;

    private Controls controls;

    public void OnEnable()
    {
        controls = new Controls();

        controls.Enable();
    }

    public void OnDisable()
    {
        controls.Disable();
    }

    private void Start()
    {
        hungerRadial = new Material(radial);
        thirstRadial = new Material(radial);
        radiationRadial = new Material(radial);
        staminaRadial = new Material(radial);

        hungerRadial.SetFloat("_Arc2", 0f);
        thirstRadial.SetFloat("_Arc2", 0f);
        radiationRadial.SetFloat("_Arc2", 0f);
        staminaRadial.SetFloat("_Arc2", 0f);

        hungerImage.material = hungerRadial;
        thirstImage.material = thirstRadial;
        radiationImage.material = radiationRadial;
        staminaImage.material = staminaRadial;

    } 


    void Update()
    {
        // handle hotkeys

        if (controls.Menu.Hotkeys.triggered)
        {
            // Treats the value as a power of two and takes log2 + 1: 1→1, 2→2, 4→3, 8→4.
            int keyCode = Mathf.FloorToInt(Mathf.Log(Mathf.Floor(controls.Menu.Hotkeys.ReadValue<float>()), 2f) + 1f);
            if (keyCode > 0)
            {
                if (hotkeys.ContainsKey(keyCode))
                {
                    ItemList.Use(hotkeys[keyCode]);
                }
            }
        }


        GameObject planet = GameUtility.NearestPlanetTo(transform.position);

        TestPlanet planetProps = planet.GetComponent<TestPlanet>();

        // Host planet is the nearest planet when within 1.5 times its targetRadius, e.g. 150 for a
        // radius of 100.
        if (Vector3.Distance(planet.transform.position, transform.position) < planetProps.targetRadius * 1.5f)
        {
            hostPlanet = planetProps;
        }
        else
        {
            hostPlanet = null;
        }



        // atmosphere things
        hazardImage.enabled = false;
        hazardText.text = "";

        // Outside the ship, a host planet's type sets the hazard and open space freezes; inside
        // the ship the shield recharges.
        if (!GetComponent<Movement>().insideShip && hostPlanet != null)
        {
            switch (planetProps.planetType)
            {
                case PlanetType.Radioactive:
                    // Radiation empties from full in about 105 s, while the shield regains 1/60
                    // per second as on a safe planet.
                    radiation -= 0.00952381f * Time.deltaTime;
                    shield += 3.0f / 180f * Time.deltaTime;
                    hazardImage.enabled = true;
                    hazardText.text = "Radioactive";
                    break;
                case PlanetType.Toxic:
                    // Damage drains shield first, health only once shield is zero; 12/900 per
                    // second empties each in 75 s.
                    if (shield <= 0f) { health -= 12f / 900f * Time.deltaTime; } else { shield -= 12f / 900f * Time.deltaTime; }
                    hazardImage.enabled = true;
                    hazardText.text = "Toxic";
                    break;
                case PlanetType.Freezing:
                    // Freezing and Heatwave take 120 s per full bar; Heatwave also costs 1/1500
                    // thirst per second.
                    if (shield <= 0f) { health -= 12f / 1440f * Time.deltaTime; } else { shield -= 12f / 1440f * Time.deltaTime; }
                    hazardImage.enabled = true;
                    hazardText.text = "Freezing";
                    break;
                case PlanetType.Heatwave:
                    if (shield <= 0f) { health -= 12f / 1440f * Time.deltaTime; } else { shield -= 12f / 1440f * Time.deltaTime; }
                    thirst -= 24f / 36000f * Time.deltaTime;
                    hazardImage.enabled = true;
                    hazardText.text = "Heatwave";
                    break;

                default:
                    shield += 3.0f / 180f * Time.deltaTime;
                    break;
            }
        }
        else if (!GetComponent<Movement>().insideShip && hostPlanet == null)
        {
            // Open space is harsher: 12/720 per second, 60 s per full bar.
            if (shield <= 0f)
            { health -= 12f / 720f * Time.deltaTime; }
            else { shield -= 12f / 720f * Time.deltaTime; }
            hazardImage.enabled = true;
            hazardText.text = "Freezing";
        }
        else
        {
            // Shield refills at 1/60 per second, empty to full in 60 s.
            shield += 3.0f / 180f * Time.deltaTime;
        }

        // Drains everywhere: thirst empties in 1800 s, hunger in 2700 s.
        thirst -= 12f / 21600f * Time.deltaTime;
        hunger -= 8f / 21600f * Time.deltaTime;
        

        // Bars scale horizontally with the value; health 0.4 shows a bar 40% wide.
        healthRect.localScale = new Vector3(health, 1f, 1f);
        shieldRect.localScale = new Vector3(shield, 1f, 1f);

        // Arc grows as a stat falls: hunger 0.75 gives 90 degrees.
        hungerRadial.SetFloat("_Arc1", (1f - hunger) * 360f);
        thirstRadial.SetFloat("_Arc1", (1f - thirst) * 360f);
        radiationRadial.SetFloat("_Arc1", (1f - radiation) * 360f);
        staminaRadial.SetFloat("_Arc1", (1f - stamina) * 360f);

        // Saturation 1 - 1.8 × value reaches 0 near 0.56 and full red at 0, so icons redden as
        // stats run low.
        hungerImage.color = Color.HSVToRGB(0f, 1f - (hunger * 1.8f), 1f);
        thirstImage.color = Color.HSVToRGB(0f, 1f - (thirst * 1.8f), 1f);
        radiationImage.color = Color.HSVToRGB(0f, 1f - (radiation * 1.8f), 1f);
        staminaImage.color = Color.HSVToRGB(0f, 1f - (stamina * 1.8f), 1f);

        getText.text = "";

        // Loops over a copy so entries older than 2 s can be removed mid-loop; each remaining one
        // adds a line of +amount and the item's name.
        foreach (KeyValuePair<ItemID, TimeAmountPair> getInfo in getTextTime.ToList())
        {
            if (Time.time - getInfo.Value.time > 2f) { getTextTime.Remove(getInfo.Key); continue; }
            getText.text = getText.text + "+" + getInfo.Value.amount + " " + Items.get[getInfo.Key].name + "\n";
        }
        
        if (equippedItem != ItemID.None && Items.get[equippedItem].itemType == ItemType.Weapon)
        {
            Weapon weaponItem = (Weapon)Items.get[equippedItem];
            // Shows magCapacity on both sides of the slash.
            TopRightText.text = weaponItem.magCapacity + "/" + weaponItem.magCapacity;
        }
        else
        {
            TopRightText.text = "";
        }

        TopRightName.text = equippedItem == ItemID.None ? "" : Items.get[equippedItem].name;

        // Clamped after every change above and before the death check.
        health = Mathf.Clamp01(health);
        shield = Mathf.Clamp01(shield);
        hunger = Mathf.Clamp01(hunger);
        thirst = Mathf.Clamp01(thirst);
        radiation = Mathf.Clamp01(radiation);
        stamina = Mathf.Clamp01(stamina);

        // One-time spawn setup once the player first lands on a host planet: a ray from the planet
        // centre, turned 3 degrees about world Y from the player's direction, hits layer 12 and
        // the Ship moves to that point.
        if (justSpawned && GetComponent<Movement>().grounded && hostPlanet != null)
        {
            justSpawned = false;

            print("Initialise ship spawn");

            Vector3 gravityUp = (transform.position - hostPlanet.transform.position).normalized;
            Vector3 rayDirection = Quaternion.Euler(0f, 3f, 0f) * gravityUp;

            // Backface hits are on just for this ray, which starts inside the planet and meets its
            // surface from inside.
            Physics.queriesHitBackfaces = true;

            if (Physics.Raycast(hostPlanet.transform.position, rayDirection, out var hit, Mathf.Infinity, 1 << 12, QueryTriggerInteraction.Ignore))
            {
                GameObject ship = GameObject.FindGameObjectWithTag("Ship");
                if (ship != null) { ship.transform.position = hit.point; }
            }

            Physics.queriesHitBackfaces = false;

        }

        if (health <= 0f)
        {
            // Health resets before Die so later frames, while the scenes reload, don't start
            // another restart.
            health = 1f;
            Die();
        }

    }

    /// <summary>
    /// Adds amount, which may be negative, to the count on the Player-tagged object and drops the
    /// entry at zero or below; animate queues a popup line.
    /// </summary>
    public static void GiveItem(ItemID id, int amount = 1, bool animate = true)
    {
        PlayerInfo playerInfo = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerInfo>();

        if (playerInfo.inventory.ContainsKey(id))
        {
            playerInfo.inventory[id] += amount;
        }
        else
        {
            playerInfo.inventory.Add(id, amount);
        }

        if (playerInfo.inventory[id] <= 0)
        {
            playerInfo.inventory.Remove(id);
        }

        if (animate) { playerInfo.AddGet(id, amount); }
    }


    /// <summary>
    /// Pickups within 2 s merge: amounts add and the timer restarts, so +2 then +3 shows +5.
    /// </summary>
    private void AddGet(ItemID id, int amount)
    {
        if (getTextTime.ContainsKey(id))
        {
            getTextTime[id] = new TimeAmountPair(Time.time, getTextTime[id].amount + amount);
        }
        else
        {
            getTextTime.Add(id, new TimeAmountPair(Time.time, amount));
        }
    }

    /// <summary>
    /// Does nothing without a Player-tagged object; the drop is clamped and checked for death in
    /// that player's next Update.
    /// </summary>
    public static void HurtPlayer(float amount)
    {
        if (GameObject.FindGameObjectWithTag("Player") == null) { return; }
        PlayerInfo playerInfo = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerInfo>();
        playerInfo.health -= amount;
    }

    /// <summary>
    /// Restarts by chaining scene operations, each in the previous one's completed callback: load
    /// LoadingScreen additively, unload TestScene, reload it additively, then unload LoadingScreen.
    /// </summary>
    private void Die()
    {
        
        UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("LoadingScreen", UnityEngine.SceneManagement.LoadSceneMode.Additive).completed += (ao0) => {
            UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync("TestScene").completed += (ao1) => {
                UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("TestScene", UnityEngine.SceneManagement.LoadSceneMode.Additive).completed += (ao2) => {
                    UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync("LoadingScreen");

                    // Unloads LoadingScreen again if the scene list still reports it after the
                    // request above.
                    for (int i = 0; i < UnityEngine.SceneManagement.SceneManager.sceneCount; i++)
                    {
                        if (UnityEngine.SceneManagement.SceneManager.GetSceneAt(i) == UnityEngine.SceneManagement.SceneManager.GetSceneByName("LoadingScreen"))
                        {
                            UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync("LoadingScreen");
                        }
                    }
                };
            };
        };
    }

}
