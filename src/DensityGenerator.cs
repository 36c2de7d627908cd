/*
 * Empty abstract component base; MeshGenerator reads it as a SphereDensity for its radius.
 */
using UnityEngine;

public abstract class DensityGenerator : MonoBehaviour
{
}
