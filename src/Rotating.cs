/*
 * Spins its object each frame at rotateDir times speed degrees per second, in local or world
 * space.
 */
using UnityEngine;

public class Rotating : MonoBehaviour
{

    [SerializeField] private Vector3 rotateDir;

    [SerializeField] private Space rotationSpace = Space.Self;

    [SerializeField] private float speed;

    // Update is called once per frame
    void Update()
    {
        this.transform.Rotate(rotateDir * speed * Time.deltaTime, rotationSpace);
    }
}
