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

    public void UpdateAllChunks() { }
    public void RefreshChunkMats() { }
}
