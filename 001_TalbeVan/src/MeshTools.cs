/*
 * Static mesh helpers. Most of them read a copy of a Mesh's vertex or UV array, change it and
 * assign it back, because the Mesh getters return copies, and some then recompute bounds or
 * normals. Other helpers build a two-triangle quad, fill vertex color arrays and log a mesh's
 * arrays.
 */
using UnityEngine;

public class MeshTools
{
	/// <summary>
	/// Treats the mesh as a strip of 4-vertex segments, with i as the segment index. For an inner
	/// segment it edits vertices i*4+1 and i*4+3; when i reaches the segment count (vertex count
	/// &gt;&gt; 2) it edits vertices 0 and 2 of the previous segment instead. Each edited vertex
	/// becomes the unit direction away from the pair's midpoint times half the width, keeping its
	/// original y. For example, with 12 vertices and i=3, vertices 8 and 10 change.
	/// </summary>
	public static void SetWidth(Mesh m, int i, float width)
	{
		width *= 0.5f;
		int index =  i * 4;
		
		Vector3[] verts = m.vertices;
		
		if (i >= verts.Length >> 2)//if last point
		{
			Vector3 mid = (verts[index-4] + verts[index-2]) * 0.5f;
			float y = verts[index-4].y;
			verts[index-4] = (verts[index-4] - mid).normalized * width;
			verts[index-4].y = y;
			verts[index-2] = (verts[index-2] - mid).normalized * width;
			verts[index-2].y = y;
		}
		else
		{
			Vector3 mid = (verts[index + 3] + verts[index + 1]) * 0.5f;
			float y = verts[index + 3].y;
			verts[index+3] = (verts[index+3] - mid).normalized * width;
			verts[index+3].y = y;
			verts[index+1] = (verts[index+1] - mid).normalized * width;
			verts[index+1].y = y;
		}
		
		
		m.vertices = verts;
		m.RecalculateBounds();
	}
	
	//directly displace a specific vertex
	public static void SetVertexPosition(Mesh m, int index, Vector3 pos)
	{
		// Only the vertex array is reassigned here; bounds and normals are not recalculated.
		Vector3[] verts = m.vertices;
		verts[index] = pos;
		
		m.vertices = verts;
	}
	
	//moves all vertices
	public static void SetVertexOffset(Mesh m, Vector3 offset)
	{
		Vector3[] verts = m.vertices;
		
		for (int i=0; i<verts.Length; i++)
		{
			verts[i] += offset;
		}

		m.vertices = verts;

		m.RecalculateBounds();
		m.RecalculateNormals();
	}
	
	//set texture coordinates to repeat asssuming last index is full uv
	public static void SetQuadUVScale(Mesh m, Vector2 scale)
	{
		// Replaces all UVs with exactly four, in the corner order CreateQuadMesh uses. A scale of
		// (2,3) repeats a wrapping texture twice across and three times up.
		m.uv = new Vector2[]{new Vector2(0f, 0f),
			new Vector2(scale.x, scale.y), 
			new Vector2(scale.x, 0f),
			new Vector2(0f, scale.y)};
		m.RecalculateBounds();
	}

	public static void SetUVOffset(Mesh m, Vector2 scale)
	{
		// Adds the same offset to every UV to scroll the texture; an offset of (0.1,0) shifts it
		// by a tenth of a tile.
		Vector2[] uvs = m.uv;
		for (int i=0; i < uvs.Length; i++)
		{
			uvs[i] += scale;
		};
		m.uv = uvs;
		m.RecalculateBounds();
	}
	
	/// <summary>
	/// Logs the vertices, UVs and triangle indices as three space-separated lines.
	/// </summary>
	public static void DisplayMeshInfo(Mesh m)
	{
		Vector3[] verts = m.vertices;
		Vector2[] uvs = m.uv;
		int[] tris = m.triangles;
		
		string vertsS = string.Empty;
		for (int i=0; i<verts.Length; i++)
		{
			vertsS = vertsS + verts[i].ToString() + " ";  
		}
		
		string uvsS = string.Empty;
		for (int i=0; i<uvs.Length; i++)
		{
			uvsS = uvsS + uvs[i].ToString() + " ";  
		}
		
		string trisS = string.Empty;
		for (int i=0; i<tris.Length; i++)
		{
			trisS = trisS + tris[i].ToString() + " ";  
		}
		
		Debug.Log("Verts: " + vertsS);
		Debug.Log("UVs: " + uvsS);
		Debug.Log("Tris: " + trisS);
	}
	
	public static Mesh CreateQuadMesh(Vector3[] verts)
	{
		Mesh mesh = new Mesh();
	
		//swapped due to double sided mesh
		Vector3[] v = new Vector3[]{verts[3], verts[1], verts[2], verts[0] };//Not sure why it binds to normal this way..
		Vector2[] uvs = new Vector2[]{new Vector2(0f, 0f),
			new Vector2(1f, 1f), 
			new Vector2(1f, 0f),
			new Vector2(0f, 1f)};
		int[] triangles = new int[]{0, 1, 2,
			1, 0, 3};
		
		mesh.vertices = v;
		mesh.uv = uvs;
		mesh.triangles = triangles;
		
		mesh.RecalculateBounds();
		mesh.RecalculateNormals();
		
		return mesh;
	}

	/// <summary>
	/// Returns one copy of the color per vertex, ready to assign to mesh.colors32.
	/// </summary>
	public static Color32[] createVertexColors(Mesh mesh, Color32 color){
		Vector3[] vertices = mesh.vertices;
		Color32[] colors = new Color32[vertices.Length];
		
		for(int i = 0; i < vertices.Length; i++){
			colors[i] = color;
		}
		
		return colors;
	}

	/// <summary>
	/// Blends by each vertex's raw y: y 0 gives colorTop, y 1 gives colorBottom, y 0.5 gives an
	/// even mix, and Color.Lerp clamps y values outside 0..1 to the end colors.
	/// </summary>
	public static Color32[] createVertexColors(Mesh mesh, Color32 colorTop, Color32 colorBottom){
		Vector3[] vertices = mesh.vertices;
		Color32[] colors = new Color32[vertices.Length];
		
		for(int i = 0; i < vertices.Length; i++){
			colors[i] = (Color32)Color.Lerp(colorTop, colorBottom, vertices[i].y);
		}
		
		return colors;
	}
}
