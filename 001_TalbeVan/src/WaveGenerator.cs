using UnityEngine;

public class WaveGenerator : MonoBehaviour 
{
	public float speed = 1f;
	public float scale = 2f;
	public float heightFactor = 2f; //zoffset
	
	private float noiseOffset;
	private Renderer cRenderer;
	private Mesh cMesh;
	private Vector3[] origVerts;
	private Vector3[] origNormals;
	
	void Start () 
	{
		// A random start offsets the noise so copies don't move in step.
		noiseOffset = Random.Range(1, 900);
		cRenderer = renderer;
		cMesh = GetComponent<MeshFilter>().mesh;
		// Flags the mesh for per-frame vertex updates.
		cMesh.MarkDynamic();
		origNormals = cMesh.normals;
		// Positions always restart from these originals, so displacement never accumulates.
		origVerts = cMesh.vertices;
	}
	
	void Update () 
	{
		// Skips the work while the renderer is off screen.
		if (cRenderer.isVisible) GenerateWave();
	}
	
	void GenerateWave()
	{
		// Noise time advances 0.8 × speed per second.
		noiseOffset += Time.deltaTime * 0.8f * speed;
		Vector3[] verts = cMesh.vertices;
		Vector3[] normals = cMesh.normals;
		
		for (int i=0; i<verts.Length; i++)
		{
			// Noise coordinates come from the original positions.
			float myX = noiseOffset + origVerts[i].x * scale;
			float myY = noiseOffset + origVerts[i].y * scale;

			float noise = Mathf.PerlinNoise(myX, myY);
			// PerlinNoise is roughly 0–1, so with heightFactor 2 a noise of 0.5 moves the vertex 1
			// unit along its original normal.
			verts[i] = origVerts[i] + origNormals[i] * noise * heightFactor;
		}

		cMesh.vertices = verts;
		cMesh.RecalculateBounds();
		cMesh.RecalculateNormals();
		
		GetComponent<MeshFilter>().mesh = cMesh;
	}
}
