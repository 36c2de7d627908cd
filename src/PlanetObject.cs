/*
 * Keeps a rigidbody oriented to the nearest object tagged "Planet" and pushes it toward that
 * planet. Each physics step compares straight-line distances to every tagged planet and rotates
 * the object so its up axis points away from that planet's center. It then applies a force
 * opposite the up axis measured before that rotation. Update zeroes angular velocity every frame,
 * so only this code turns the object.
 */
using UnityEngine;

public class PlanetObject : MonoBehaviour
{
    //manual implementation of quaternion rotation methods
    public static Vector3 LocalToWorldVector(Quaternion rotation, Vector3 vector)
    {
        return rotation * vector;
    }

    public static Vector3 WorldToLocalVector(Quaternion rotation, Vector3 vector)
    {
        return Quaternion.Inverse(rotation) * vector;
    }

    Rigidbody rb;

    void Start()
    {
        rb = GetComponent<Rigidbody>();
    }

    void Update()
    {
        rb.angularVelocity = Vector3.zero;
    }

    void FixedUpdate()
    {
        //find the closest planet
        float closestDist = float.PositiveInfinity;
        GameObject closestPlanet = null;

        foreach (GameObject go in GameObject.FindGameObjectsWithTag("Planet"))
        {
            float dist = Vector3.Distance(transform.position, go.transform.position);

            if (dist < closestDist)
            {
                closestDist = dist;
                closestPlanet = go;
            }
        }

        //orient towards that planet
        if (closestPlanet != null)
        {
            Vector3 pos = closestPlanet.transform.position;

            //find the object's normal
            Vector3 normal = (transform.position - pos).normalized;

            //float it towards the planet
            Vector3 localToWorld = LocalToWorldVector(transform.rotation, Vector3.up);


            // Pre-multiplying applies the correction in world space; when up already matches the
            // normal, the rotation is the identity.
            transform.rotation = Quaternion.FromToRotation(localToWorld, normal) * transform.rotation;

            




            rb.AddForce(-localToWorld * 10);

        }
    }
}
