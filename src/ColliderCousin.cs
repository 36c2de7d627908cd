/*
 * Holds a mesh renderer and a mesh collider assigned in the inspector.
 */
using UnityEngine;

public class ColliderCousin : MonoBehaviour
{
    public MeshRenderer meshRenderer;
    public MeshCollider meshCollider;
}
