/*
 * Shows the latest AudioTrigger hit name in an on-screen box, and hides it once a counter that
 * each hit resets to 30 runs out.
 */
using UnityEngine;

public class AudioTriggerTest : MonoBehaviour 
{
	private AudioTrigger audioTrigger;
	private bool hit = false;
	private string hitName;
	private int counter;

	void Start () 
	{
		audioTrigger = GetComponent<AudioTrigger>();
		audioTrigger.OnHit += OnHitEvent;
	}

	void OnHitEvent(string name)
	{
		hit = true;
		hitName = name;
		counter = 30;
	}

	void OnGUI() 
	{
		if (hit)
			GUI.Box(new Rect(10, 10, 100, 100), hitName);

		counter--;
		if (counter <= 0) hit = false;
	}
}
