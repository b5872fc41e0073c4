// Stand-in for the engine's standard asset MeshCombineUtility: merges mesh instances, each with its
// own matrix and submesh, into one single-submesh mesh.
using System.Collections.Generic;
using UnityEngine;

public class MeshCombineUtility
{
	// A struct, so a caller can add one instance per submesh by changing subMeshIndex between adds.
	public struct MeshInstance
	{
		public Mesh mesh;
		public int subMeshIndex;
		public Matrix4x4 transform;
	}

	/// <summary>Strips are not built; generateStrips only exists for the callers.</summary>
	public static Mesh Combine(MeshInstance[] combines, bool generateStrips)
	{
		List<Vector3> vertices = new List<Vector3>();
		List<Vector3> normals = new List<Vector3>();
		List<Vector2> uv = new List<Vector2>();
		List<int> triangles = new List<int>();
		bool anyNormals = false, anyUv = false;
		foreach (MeshInstance instance in combines)
		{
			Mesh mesh = instance.mesh;
			if (mesh == null) continue;
			int offset = vertices.Count;
			Vector3[] v = mesh.vertices, n = mesh.normals;
			Vector2[] t = mesh.uv;
			bool hasNormals = n.Length == v.Length && v.Length > 0, hasUv = t.Length == v.Length && v.Length > 0;
			anyNormals |= hasNormals;
			anyUv |= hasUv;
			// Missing normals or uvs are padded with zeros so every array lines up with the vertices.
			for (int i = 0; i < v.Length; i++)
			{
				vertices.Add(instance.transform.MultiplyPoint(v[i]));
				normals.Add(hasNormals ? instance.transform.MultiplyVector(n[i]).normalized : Vector3.zero);
				uv.Add(hasUv ? t[i] : Vector2.zero);
			}
			foreach (int index in mesh.GetTriangles(instance.subMeshIndex)) triangles.Add(index + offset);
		}
		Mesh combined = new Mesh();
		combined.name = "Combined Mesh";
		combined.vertices = vertices.ToArray();
		if (anyNormals) combined.normals = normals.ToArray();
		if (anyUv) combined.uv = uv.ToArray();
		combined.triangles = triangles.ToArray();
		return combined;
	}
}
