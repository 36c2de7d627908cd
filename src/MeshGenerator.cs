// Plain form: the original mesher (marching cubes on the GPU) is a renderer and is not rebuilt;
// this one builds a single chunk, a UV sphere of the SphereDensity radius at the seed's place.
using UnityEngine;

public class MeshGenerator : MonoBehaviour
{
    public DensityGenerator densityGenerator;
    public bool fixedMapSize;
    public int viewDistance = 30;
    public float boundsSize = 1;
    public Vector3 seedOffset;
    public bool genSnow = true;
    public Material grassMat;
    public Color rockLight, rockDark, sandLight, sandDark, grassLight, grassDark;

    const int rings = 10, segments = 20;

    GameObject chunk;
    float builtRadius = -1;
    Vector3 builtSeed;

    float Radius => (densityGenerator as SphereDensity).radius;

    void Update()
    {
        // A generator without a fixed map size keeps its chunk current itself.
        if (!fixedMapSize && (Radius != builtRadius || seedOffset != builtSeed)) { UpdateAllChunks(); }
    }

    public void UpdateAllChunks()
    {
        if (chunk == null)
        {
            chunk = new GameObject(name + " Chunk", typeof(MeshFilter), typeof(MeshRenderer), typeof(MeshCollider), typeof(ColliderCousin));
            chunk.transform.SetParent(transform, false);
            chunk.layer = gameObject.layer;
            chunk.GetComponent<ColliderCousin>().meshRenderer = chunk.GetComponent<MeshRenderer>();
            chunk.GetComponent<ColliderCousin>().meshCollider = chunk.GetComponent<MeshCollider>();
        }
        builtRadius = Radius;
        builtSeed = seedOffset;
        chunk.transform.position = seedOffset;

        // Rings of vertices from pole to pole, closed around; triangles wound so that their normals
        // face out.
        Vector3[] vertices = new Vector3[(rings + 1) * segments];
        for (int i = 0; i < vertices.Length; i++)
        {
            vertices[i] = Quaternion.Euler(0f, i % segments * 360f / segments, i / segments * 180f / rings) * Vector3.up * builtRadius;
        }
        int[] triangles = new int[rings * segments * 6];
        for (int i = 0; i < rings * segments; i++)
        {
            int a = i, a1 = i - i % segments + (i + 1) % segments, b = a + segments, b1 = a1 + segments;
            // At the poles one triangle of each quad has no area.
            new[] { a, b, a1, a1, b, b1 }.CopyTo(triangles, i * 6);
        }
        Mesh mesh = new Mesh { name = "Sphere r" + builtRadius, vertices = vertices, triangles = triangles };
        chunk.GetComponent<MeshFilter>().sharedMesh = mesh;
        chunk.GetComponent<MeshCollider>().sharedMesh = mesh;
        RefreshChunkMats();
    }

    public void RefreshChunkMats()
    {
        if (chunk != null) { chunk.GetComponent<MeshRenderer>().sharedMaterials = new Material[] { grassMat }; }
    }
}
