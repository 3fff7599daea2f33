/*
 * On wake, points takes the list from the SpawnPoints entry whose worldName equals
 * Core.worldSelected. With several matches the last one wins; with none, points keeps its
 * serialized value.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpawnSet : MonoBehaviour {
	public List<Transform> points;
	
	public List<SpawnPoints> spawnPoints;

	void Awake () {
		for(int x = 0; x < spawnPoints.Count; x++){
			if(Core.worldSelected == spawnPoints[x].worldName)
				points = spawnPoints[x].points;
		}
	}
}

[System.Serializable]
public class SpawnPoints{
	public string worldName;
	public List<Transform> points;
}
