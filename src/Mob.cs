using UnityEngine;

/// <summary>
/// Base of the mobs: finds the player, stands upright on the nearest planet and falls toward it,
/// and calls behave(gravityUp, localUp) each physics step.
/// </summary>
public class Mob : MonoBehaviour
{
    [SerializeField] protected float walkSpeed = 1.5f;
    [SerializeField] protected float runSpeed = 4f;
    [SerializeField] protected float turnSpeed = 180f;
    // It stops this close to its target instead of pushing into it.
    [SerializeField] protected float stopDistance = 1.42f;

    protected GameObject player;
    protected System.Action<Vector3, Vector3> behave;
    protected float lastAttackTime;

    private Rigidbody rb;
    private Vector3 gravityUp;
    private float turnRate;
    private float nextTurnTime;

    void Start()
    {
        rb = GetComponent<Rigidbody>();
    }

    void FixedUpdate()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        GameObject planet = GameUtility.NearestPlanetTo(transform.position);
        if (planet == null) { return; }

        gravityUp = (transform.position - planet.transform.position).normalized;
        Vector3 localUp = transform.up;
        transform.rotation = Quaternion.FromToRotation(localUp, gravityUp) * transform.rotation;
        rb.AddForce(-gravityUp * planet.GetComponent<TestPlanet>().gravity * rb.mass);

        behave?.Invoke(gravityUp, localUp);
    }

    // Walks slowly along its forward, turning now and then.
    protected void Wander()
    {
        if (Time.time >= nextTurnTime)
        {
            turnRate = Random.Range(-45f, 45f);
            nextTurnTime = Time.time + Random.Range(2f, 5f);
        }
        transform.Rotate(0f, turnRate * Time.deltaTime, 0f);
        Walk(walkSpeed);
    }

    // Turns its forward toward the target in the plane under it and runs at it.
    protected void Target(GameObject target, Vector3 gravityUp, Vector3 localUp)
    {
        Vector3 toTarget = Vector3.ProjectOnPlane(target.transform.position - transform.position, gravityUp);
        if (toTarget.sqrMagnitude > 0.01f)
        {
            transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(toTarget, gravityUp), turnSpeed * Time.deltaTime);
        }
        Walk(Vector3.Distance(target.transform.position, transform.position) > stopDistance ? runSpeed : 0f);
    }

    // Along the forward at the given speed; the fall toward the planet is kept.
    void Walk(float speed)
    {
        rb.velocity = transform.forward * speed + gravityUp * Vector3.Dot(rb.velocity, gravityUp);
    }
}
