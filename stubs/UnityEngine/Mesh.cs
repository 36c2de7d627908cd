// Stand-in for the Unity engine's meshes and renderers (written for this project, not Unity's code).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        List<int[]> submeshes = new List<int[]> { new int[0] };
        public int subMeshCount { get => submeshes.Count; set { while (submeshes.Count < value) submeshes.Add(new int[0]); if (submeshes.Count > value) submeshes.RemoveRange(value, submeshes.Count - value); } }
        public int[] triangles { get => GetTriangles(0); set => SetTriangles(value, 0); }
        public int[] GetTriangles(int submesh) => submeshes[submesh];
        public void SetTriangles(int[] tris, int submesh) => submeshes[submesh] = tris;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial { get => sharedMaterials.Length > 0 ? sharedMaterials[0] : null; set => sharedMaterials = new[] { value }; }
        public Material[] sharedMaterials = new Material[0];
        public Material material { get => sharedMaterial; set => sharedMaterial = value; }
        public Material[] materials { get => sharedMaterials; set => sharedMaterials = value; }
    }

    public class MeshRenderer : Renderer { }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        public Mesh mesh { get => sharedMesh; set => sharedMesh = value; }
    }
}
