/*
 * Fires OnHit with a trigger's name when its AudioSpectrum band level, multiplied by its factor,
 * exceeds its threshold. After firing, that trigger waits frameDelay frames before it can fire
 * again. Start links the spectrum to the source and sizes one counter per trigger, so the triggers
 * array must not grow after Start.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSpectrum))]
public class AudioTrigger : MonoBehaviour 
{
	[System.Serializable]
	public struct TriggerPoint
	{
		public string name;
		public int bandIndex;
		public float threshold;
		public float factor;
	}
	
	public AudioSource source;
	public TriggerPoint[] triggers; 
	public int frameDelay 	= 30;
	private int[] frameCounter;

	public System.Action<string> OnHit;

	private AudioSpectrum spectrum;

	bool HasReachedThreshold(TriggerPoint trigger)
	{
		float magnitude = spectrum.Levels[trigger.bandIndex] * trigger.factor;
		return magnitude > trigger.threshold;
	}

	void Start () 
	{
		spectrum = GetComponent<AudioSpectrum>();
		spectrum.source = source;
		frameCounter = new int[triggers.Length];
	}
	
	void Update () 
	{
		for (int i=0; i<triggers.Length; i++)
		{
			if (frameCounter[i] == 0 && HasReachedThreshold(triggers[i]))
			{
				OnHit(triggers[i].name);
				// The counter drops by one in every Update, including this one, so with 30 the
				// trigger is checked again exactly 30 Updates after the hit.
				frameCounter[i] = frameDelay;
			}

			if (frameCounter[i] > 0)
				frameCounter[i]--;
		}
	}
}
