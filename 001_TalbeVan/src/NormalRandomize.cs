using UnityEngine;

public class NormalRandomize : MonoBehaviour 
{
	private Mesh cMesh;

	// Use this for initialization
	void Start () 
	{
		cMesh = GetComponent<MeshFilter>().mesh;
		RandomizeNormal(cMesh);
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}

	/// <summary>
	/// Reads triangle indices in groups of six and pushes those vertices outward along their
	/// normals by one random amount per group, between 0.01 and 0.012. A vertex that appears in
	/// several groups moves once for each group. Normals are then rebuilt from the new shape.
	/// </summary>
	void RandomizeNormal(Mesh m)
	{
		Vector3[] verts = m.vertices;
		Vector3[] normals = m.normals;
		int[] tris = m.triangles;
		
		for (int i=0; i + 5 < tris.Length; i+=6)
		{
			float v = Random.Range(0.01f, 0.012f);
			verts[tris[i]] += normals[tris[i]] * v;
			verts[tris[i+1]] += normals[tris[i+1]] * v;
			verts[tris[i+2]] += normals[tris[i+2]] * v;
			verts[tris[i+3]] += normals[tris[i+3]] * v;
			verts[tris[i+4]] += normals[tris[i+4]] * v;
			verts[tris[i+5]] += normals[tris[i+5]] * v;
		}
		
		m.vertices = verts;
		m.RecalculateNormals();
	}
}
