using UnityEngine;

/// <summary>
/// Has empty Unity callbacks and no behaviour.
/// </summary>
public class WaveSender : MonoBehaviour {

	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
