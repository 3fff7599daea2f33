/*
 * In the editor and in play, while refresh is set, turns the point so its up faces away from the
 * world origin and its forward lies across its right axis.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SpawnPoint : MonoBehaviour {
	
	public bool refresh;
	public float distance;
	private Vector3 m_upVector;

	void Update () 
	{		
		if (refresh){
			Vector3 target = Vector3.zero + transform.position * 2;
			Vector3 direction = Vector3.Cross(transform.right, target);
			transform.rotation = Quaternion.LookRotation(direction, target);
		}
	}
}
