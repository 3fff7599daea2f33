/*
 * Traces this object's movement as a red debug line, adding its position every frame and clearing
 * the trail while stopKey is held.
 */
using UnityEngine;
using System.Collections.Generic;

public class DebugDrawline : MonoBehaviour {
	public KeyCode stopKey;
	List<Vector3> positions = new List<Vector3>();



	void Update ()
	{
		DrawPositions ();

		if(Input.GetKey(stopKey))
		{
			positions.Clear();
		}
	}


	void DrawPositions()
	{
		positions.Add (transform.position);
		positions.Add (transform.position);

		for(int i=1;i<positions.Count;i++)
		{
			Debug.DrawLine(positions[i-1],positions[i],Color.red);
		}
	}
}
