// Stand-in for the Unity engine's meshes and renderers (written for this project, not Unity's code).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Mesh : Object
    {
        Vector3[] verts = new Vector3[0];
        List<int[]> submeshes = new List<int[]> { new int[0] };
        internal Vector3 boundsCenter;
        internal float boundsRadius;

        public Vector3[] vertices
        {
            get => verts;
            set
            {
                verts = value;
                boundsCenter = verts.Length == 0 ? Vector3.zero : verts.Aggregate(Vector3.zero, (s, v) => s + v) / verts.Length;
                boundsRadius = verts.Length == 0 ? 0 : verts.Max(v => (v - boundsCenter).magnitude);
            }
        }

        public int subMeshCount { get => submeshes.Count; set { while (submeshes.Count < value) submeshes.Add(new int[0]); if (submeshes.Count > value) submeshes.RemoveRange(value, submeshes.Count - value); } }
        public int[] triangles { get => GetTriangles(0); set { subMeshCount = 1; SetTriangles(value, 0); } }
        public int[] GetTriangles(int submesh) => submeshes[submesh];
        /// <summary>
        /// Indices are not checked against the vertex count here, unlike Unity, which logs an error
        /// and keeps the old triangles when any index is out of range.
        /// </summary>
        public void SetTriangles(int[] tris, int submesh) => submeshes[submesh] = tris;
    }

    public class Renderer : Component
    {
        public Material[] sharedMaterials = new Material[0];
    }

    public class MeshRenderer : Renderer { }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }
}
