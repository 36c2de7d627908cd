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

        // Rings of vertices from pole to pole; triangles wound so that their normals face out.
        Vector3[] vertices = new Vector3[(rings + 1) * (segments + 1)];
        for (int r = 0; r <= rings; r++)
        {
            for (int s = 0; s <= segments; s++)
            {
                Quaternion turn = Quaternion.Euler(0f, s * 360f / segments, r * 180f / rings);
                vertices[r * (segments + 1) + s] = turn * Vector3.up * builtRadius;
            }
        }
        int[] triangles = new int[rings * segments * 6];
        int t = 0;
        for (int r = 0; r < rings; r++)
        {
            for (int s = 0; s < segments; s++, t += 6)
            {
                int a = r * (segments + 1) + s, b = a + segments + 1;
                // At the poles one triangle of each quad has no area.
                triangles[t] = a; triangles[t + 1] = b; triangles[t + 2] = a + 1;
                triangles[t + 3] = a + 1; triangles[t + 4] = b; triangles[t + 5] = b + 1;
            }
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
